/*
 * Collects every `Material` object on the clicked cell and its neighbours. It sums their
 * `materialValue`, destroys them, stamps the total and credits it to the region's materials, then
 * deselects.
 */
using System.Collections.Generic;
using BeastBreaker.RegionObjects;
using BeastBreaker.Expedition;
using RSG;
using UnityEngine;

namespace BeastBreaker.Companions
{
    public class Forager : Companion
    {
        public override void OnClickCoords(Region region, Vector3 coords)
        {
            var cell = region.GetCell(coords);

            // Clicking a blocking cell does nothing at all: no error, and the companion stays
            // selected.
            if (cell.regionObject != null && cell.regionObject.blocksPath)
                return;

            // The search area is the clicked cell itself plus each cell in its `neighbors` list.
            var list = new List<RegionCell> { cell };
            list.AddRange(cell.neighbors);

            var numMats = 0;

            foreach (var nc in list)
            {
                if (nc.regionObject != null && nc.regionObject is RegionObjects.Material)
                {
                    var mat = nc.regionObject as RegionObjects.Material;

                    numMats += mat.materialValue;
                    region.DestroyObject(nc.regionObject);
                }
            }

            // The total is stamped even when it is zero. For example, materials worth 3 and 2 give
            // "+5 materials!" and a gain of 5.
            RegionViewController.I.Stamp($"+{numMats} materials!", coords);
            region.stats.materials.Gain(numMats);

            Deselect(true);
        }
    }
}
