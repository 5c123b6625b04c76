/*
 * Builds a random region by placing each configured object a random number of times on cells its
 * own rules accept. The whole region is generated again if the settlement cannot reach every open
 * cell.
 */
using System.Collections.Generic;
using UnityEngine;

using Vo;

namespace BeastBreaker.Expedition {
public class RegionGenerator : MonoBehaviour {
	public int gridSize = 5;

	[System.Serializable]
	public class GenerateObject {
		public RegionObject objectPrefab;
		public int minCount = 1;
		public int maxCount = 1;
	}
	public List<GenerateObject> objects;

	//--------------------------------------------------------------------------------------------------
	public Region Generate() {
		var region = new Region(gridSize);

		foreach(var genObj in objects) {
			// The int overload of Random.Range excludes its upper bound, so min 1 and max 3 yield
			// 1, 2 or 3.
			int count = Random.Range(genObj.minCount, genObj.maxCount+1);
			for(int i=0; i<count; ++i) {
				var cell = VoHelp.PickRandom(region.allCells, c=> {
					return genObj.objectPrefab.IsValidCell(c, region);
				});

				if(cell==null) {
					Debug.LogWarning("Couldn't spawn "+genObj.objectPrefab.name+"!");
					// When no valid cell is left, placing more of this object type stops.
					break;
				}

				region.SpawnObject(genObj.objectPrefab, cell.coords);
			}
		}

		if(!CanSettlementReachAllCells(region)) {
			Debug.LogWarning("Regenerating!");
			return Generate();
		}
		return region;
	}

	//--------------------------------------------------------------------------------------------------
	bool CanSettlementReachAllCells(Region region) {
		var settlement = region.GetClosestObject(Vector3.zero, typeof(BeastBreaker.RegionObjects.Settlement));
		// A region without a settlement is accepted as is.
		if(settlement==null) {
			Debug.LogWarning("No settlement!");
			return true;
		}

		var startCell = region.GetCell(settlement.coords);

		foreach(var cell in region.allCells) {
			if(cell==startCell) {
				continue;
			}
			if(cell.regionObject!=null && cell.regionObject.blocksPath) {
				// Cells that block movement cannot be entered, so they are not required to be
				// reachable.
				continue;
			}

			var path = region.GetPath(startCell,cell);
			if(path==null) {
				return false;
			}
		}
		return true;
	}
}
}
