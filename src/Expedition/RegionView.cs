/*
 * Renders a region as one pooled cell view per region cell. It also converts grid coords to local
 * positions and finds the cell whose view is nearest a world point. `ShowRegion` must run before
 * `GetCellAtPoint`, because that method iterates the list `ShowRegion` builds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeastBreaker.Expedition
{
    public class RegionView : MonoBehaviour
    {
        public float cellWidth = 50f;
        public float cellHeight = 57.735027f;
        public PrefabPool cellPool;
        public StampInfo stampInfo;

        private List<RegionCellView> allCellViews;

        public void ShowRegion(Region region)
        {
            allCellViews = new List<RegionCellView>();

            // Returns every earlier view to the pool so regenerating a region doesn't leave stale
            // cells.
            cellPool.DespawnAll();

            foreach (var cell in region.allCells)
            {
                var view = cellPool.Spawn<RegionCellView>();

                view.SetCell(cell, this);
                allCellViews.Add(view);
            }
        }

        public Vector3 CoordsToWorld(Vector3 coords)
        {
            Vector2 result = new Vector2();

            // Each grid axis is scaled by `cellWidth` and paired with a fixed angle (120 for x, 60
            // for y), and the two vectors are summed. `coords.z` is ignored.
            result += Vo.VoHelp2D.GetVector(120, coords.x * cellWidth);
            result += Vo.VoHelp2D.GetVector(60, coords.y * cellWidth);

            return result;
        }

        public RegionCell GetCellAtPoint(Vector3 worldPos)
        {
            // The starting threshold is half a cell width, squared: with a width of 50 that is
            // 625, a radius of 25. A point farther than that from every view returns null.
            var closestSQRDist = Mathf.Pow(cellWidth * 0.5f, 2f);
            RegionCell result = null;

            foreach (var cellView in allCellViews)
            {
                var distSQR = (cellView.transform.position - worldPos).sqrMagnitude;

                if (distSQR < closestSQRDist)
                {
                    closestSQRDist = distSQR;
                    result = cellView.cell;
                }
            }

            return result;
        }
    }
}
