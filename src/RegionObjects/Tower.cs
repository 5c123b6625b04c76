/*
 * Standing on a tower reveals every cell along straight lines out from it, and leaving the tower
 * hides the same cells again. GetVisibleCells walks each neighbor direction until it leaves the
 * map or hits a path-blocking object.
 */
using System.Collections.Generic;
using BeastBreaker.Expedition;
using UnityEngine;

namespace BeastBreaker.RegionObjects
{
    public class Tower : RegionObject
    {
        public override RSG.IPromise OnAvatarEnter(Region region)
        {
            base.OnAvatarEnter(region);

            List<RegionCell> cells = GetVisibleCells(region, coords);

            foreach (RegionCell cell in cells)
            {
                cell.SetVisible(true);
            }

            return RSG.Promise.Resolved();
        }

        public override RSG.IPromise OnAvatarExit(Region region)
        {
            base.OnAvatarExit(region);

            List<RegionCell> cells = GetVisibleCells(region, coords);

            foreach (RegionCell cell in cells)
            {
                cell.SetVisible(false);
            }

            return RSG.Promise.Resolved();
        }

        /// <summary>
        /// The blocking cell is added before the walk stops, so an obstacle is seen but nothing
        /// past it. Example: for cells A, B, C (blocker) and D in one direction, the result is B
        /// and C, or A, B and C with includeFirstNeighbor.
        /// </summary>
        public static List<RegionCell> GetVisibleCells(Region region, Vector3 coords, bool includeFirstNeighbor = false)
        {
            List<RegionCell> cells = new List<RegionCell>();

            foreach (Vector3 dir in Region.neighborDirs)
            {
                bool isFirst = true;
                Vector3 currentCoords = coords + dir;
                RegionCell cell = region.GetCell(currentCoords);

                while (cell != null)
                {
                    if (!isFirst || includeFirstNeighbor)
                        cells.Add(cell);

                    if (cell.regionObject != null && cell.regionObject.blocksPath)
                        break;

                    currentCoords += dir;
                    cell = region.GetCell(currentCoords);
                    isFirst = false;
                }
            }

            return cells;
        }
    }
}
