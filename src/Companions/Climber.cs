/*
 * Lets the climber reveal the view from a path-blocking cell the player clicks, the same cells
 * `Tower.GetVisibleCells` yields, and hides them again when `OnAvatarLeaveCell` runs. The clicked
 * coords are stored on the companion, and the hiding step reads them back.
 */
using BeastBreaker.RegionObjects;
using BeastBreaker.Expedition;
using UnityEngine;

namespace BeastBreaker.Companions
{
    public class Climber : Companion
    {
        public override void OnClickCoords(Region region, Vector3 coords)
        {
            this.coords = coords;

            var cell = region.GetCell(coords);
            if (cell.regionObject != null && cell.regionObject.blocksPath)
            {
                // Reveals only when the clicked cell holds a path-blocking object. Any other cell
                // shows an error and leaves the companion selected.
                var visibility = Tower.GetVisibleCells(region, coords);
                foreach (var visibleCell in visibility)
                    visibleCell.SetVisible(true);

                Deselect(true);
            }
            else
            {
                ShowError("Climber must be sent to a high up location!");
            }
        }

        public override void OnAvatarLeaveCell(Region region)
        {
            var visibility = Tower.GetVisibleCells(region, coords);
            foreach (var visibleCell in visibility)
                visibleCell.SetVisible(false);
        }
    }
}
