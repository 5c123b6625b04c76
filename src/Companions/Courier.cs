/*
 * Sends the courier to a settlement cell and opens it remotely. It queues a reaction step that
 * deselects the companion and then returns the settlement's own `OnAvatarEnter` promise, so the
 * shop behaves as if the avatar had walked in.
 */
using BeastBreaker.RegionObjects;
using BeastBreaker.Expedition;
using RSG;
using UnityEngine;

namespace BeastBreaker.Companions
{
    public class Courier : Companion
    {
        public override void OnClickCoords(Region region, Vector3 coords)
        {
            var cell = region.GetCell(coords);

            if (cell.regionObject != null && cell.regionObject is Settlement)
            {
                // Queued rather than run at once. `RegionViewController` resolves the tree right
                // after the click handler returns.
                RegionViewController.I.reactionTree.Add(() =>
                {
                    Deselect(true);
                    return cell.regionObject.OnAvatarEnter(region);
                }, nameof(Courier) + ": Open shop");
            }
            else
            {
                ShowError("Courier must be sent to the settlement!");
            }
        }
    }
}
