/*
 * Lets the miner strike a cell where a crystal was last seen. The cell is made visible. If the
 * crystal is still there, its buff slot is cleared and marked discovered, listeners are notified
 * and the crystal is destroyed; otherwise "Too late!" is stamped. The stored coords let
 * `OnAvatarLeaveCell` hide that cell again.
 */
using BeastBreaker.RegionObjects;
using BeastBreaker.Expedition;
using UnityEngine;

namespace BeastBreaker.Companions
{
    public class Miner : Companion
    {
        public override void OnClickCoords(Region region, Vector3 coords)
        {
            this.coords = coords;

            var cell = region.GetCell(coords);
            // The check uses the remembered `lastVisibleObj`, not the current object. This is why
            // a crystal may already be gone, which is handled below.
            if (cell.lastVisibleObj != null && cell.lastVisibleObj is Crystal)
            {
                cell.SetVisible(true);

                if (cell.regionObject is Crystal)
                {
                    var crystal = cell.regionObject as Crystal;

                    // `crystalIndex` is the crystal's slot in `beastBuffs`, assigned during
                    // generation. Setting the slot to None cancels that crystal's buff.
                    region.stats.beastBuffs[crystal.crystalIndex].type = RegionStats.BeastBuffType.None;
                    region.stats.beastBuffs[crystal.crystalIndex].wasDiscovered = true;
                    region.stats.onUpdateBuffs?.Invoke();
                    region.DestroyObject(cell.regionObject);
                    RegionViewController.I.Stamp("Crystal destroyed!", coords);
                }
                else
                {
                    RegionViewController.I.Stamp("Too late!", coords);
                }

                Deselect(true);
            }
            else
            {
                ShowError("Miner must be sent to a known crystal location!");
            }
        }

        public override void OnAvatarLeaveCell(Region region)
        {
            region.GetCell(coords).SetVisible(false);
        }
    }
}
