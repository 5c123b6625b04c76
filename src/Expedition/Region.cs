/*
 * Models a hexagonal map in cube coordinates (x+y+z=0), with a cell for every coordinate within
 * size steps of the origin. The constructor creates the cells and links each to its neighbors
 * once. After that, queries find cells, objects and distances by scanning the cells, and objects
 * are placed by handing them to a cell. GetPath runs an A* search over the neighbor directions and
 * skips cells whose object blocks movement or has an avoided type.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace BeastBreaker.Expedition {
public class Region {
	private Dictionary<Vector3, RegionCell> map;

	public int size { get; private set; }
	public RegionStats stats { get; private set; }
	public List<RegionCell> allCells { get {
		// Builds a new list on every access, so callers can iterate it while objects change, at
		// the cost of a full copy each time.
		return map.Values.ToList();
	}}

	//--------------------------------------------------------------------------------------------------
	public Region(int size) {
		this.size = size;
		this.stats = new RegionStats();
		this.map = new Dictionary<Vector3, RegionCell>();

		// Create all cells
		var coords = GetCoordsInRange(Vector3.zero, size);
		// A hex of radius n has 3n(n+1)+1 cells, so size 5 gives 91.
		foreach(var c in coords) {
			var cell = new RegionCell(this, c);
			this.map[c] = cell;
		}
		
		// Connect neighbors
		foreach(var cell in allCells) {
			foreach(var dir in neighborDirs) {
				// Border cells get fewer than six neighbors, because lookups past the edge return
				// null.
				var neighbor = GetCell(cell.coords+dir);
				if(neighbor != null) {
					cell.neighbors.Add(neighbor);
				}
			}
		}
	}

	//--------------------------------------------------------------------------------------------------
	public RegionCell GetCell(Vector3 coords) {
		if(!map.ContainsKey(coords)) {
			return null;
		}
		return map[coords];
	}

	//--------------------------------------------------------------------------------------------------
	public int GetObjectCount<T>() where T : RegionObject {
		return GetAllObjectsOfType<T>().Count;
	}

	//--------------------------------------------------------------------------------------------------
	public List<RegionObject> GetAllObjectsOfType<T>() where T : RegionObject {
		// Uses is, so subclasses of T count here, unlike IsObjectInRange, which needs the exact
		// runtime type.
		var cells = allCells.Where(c => c.regionObject != null && c.regionObject is T).ToList();

		var output = new List<RegionObject>();
		foreach(var c in cells) {
			output.Add(c.regionObject);
		}
		return output;
	}

	//--------------------------------------------------------------------------------------------------
	public bool IsObjectInRange(Vector3 center, int distance, Type objectType) {
		return GetCellsInRange(center, distance).Any(
			c => c.regionObject!=null && c.regionObject.GetType()==objectType);
	}

	//--------------------------------------------------------------------------------------------------
	public bool IsObjectInRange<T>(Vector3 center, int distance) where T : RegionObject {
		return IsObjectInRange(center, distance, typeof(T));
	}

	//--------------------------------------------------------------------------------------------------
	public RegionObject GetClosestObject(Vector3 center, params Type[] types) {
		// Matches exact runtime types only. With no match the result is null, and on a tie the
		// first cell found wins because the comparison is strict.
		var cells = allCells.Where(c => c.regionObject!=null && types.Contains(c.regionObject.GetType())).ToList();

		int closestDist = int.MaxValue;
		RegionObject closestObj = null;
		foreach(var cell in cells) {
			int dist = GetDistance(cell.coords, center);
			if(dist < closestDist) {
				closestDist = dist;
				closestObj = cell.regionObject;
			}
		}
		return closestObj;
	}

	//--------------------------------------------------------------------------------------------------
	public List<RegionCell> GetCellsInRange(Vector3 center, int distance) {
		var coords = GetCoordsInRange(center, distance);
		
		var cells = new List<RegionCell>();
		foreach(var c in coords) {
			cells.Add(GetCell(c));
		}
		return cells;
	}

	//--------------------------------------------------------------------------------------------------
	public List<Vector3> GetCoordsInRange(Vector3 center, int distance) {
		var cells = new List<Vector3>();
		// Scans the cube of offsets around center and keeps those that sum to zero and land on the
		// map. Distance 1 at the origin gives 7 points, and a negative distance gives none.
		for(int i=-distance; i<=distance; ++i) {
			for(int j=-distance; j<=distance; ++j) {
				for(int k=-distance; k<=distance; ++k) {
					if((i+j+k)==0) {
						Vector3 point = center+new Vector3(i,j,k);
						if(IsValidCoords(point)) {
							cells.Add(point);
						}
					}
				}
			}
		}
		return cells;
	}

	//--------------------------------------------------------------------------------------------------
	public int GetDistance(Vector3 coords1, Vector3 coords2) {
		// In cube coordinates, hex distance is the largest per-axis difference, so (0,0,0) to
		// (2,-1,-1) is 2.
		return (int)Mathf.Max(
			Mathf.Abs(coords1.x-coords2.x),
			Mathf.Abs(coords1.y-coords2.y),
			Mathf.Abs(coords1.z-coords2.z)
		);
	}

	//--------------------------------------------------------------------------------------------------
	public bool IsValidCoords(Vector3 coords) {
		if(coords.x+coords.y+coords.z!=0) {
			return false;
		}
		if(coords.x<-size || coords.x>size) {
			return false;
		}
		if(coords.y<-size || coords.y>size) {
			return false;
		}
		if(coords.z<-size || coords.z>size) {
			return false;
		}
		return true;
	}

	//--------------------------------------------------------------------------------------------------
	public void SpawnObject(RegionObject prefab, Vector3 coords) {
		var obj = UnityEngine.Object.Instantiate(prefab);
		// The new instance starts inactive, and RegionObjectView activates it when it shows it.
		obj.gameObject.SetActive(false);
		GetCell(coords).SetObject(obj);
	}

	//--------------------------------------------------------------------------------------------------
	public void MoveObject(RegionObject obj, Vector3 coords) {
		// The old cell must be cleared first: SetObject rewrites obj.coords, so after the object
		// is placed, obj.coords would point at the new cell.
		GetCell(obj.coords).SetObject(null);
		GetCell(coords).SetObject(obj);
	}

	//--------------------------------------------------------------------------------------------------
	public void DestroyObject(RegionObject obj) {
		GetCell(obj.coords).SetObject(null);
		obj.OnDestroyed(this);
	}

	//--------------------------------------------------------------------------------------------------
	public List<RegionCell> GetPath(RegionCell start, RegionCell end, params Type[] avoidTypes) {
		// Every step costs 1, and the heuristic is the straight-line pixel distance between cells.
		// The search runs until the open set is empty, so every reachable cell ends up with a
		// parent.
		var closedList = new HashSet<RegionCell>();
		var openList = new HashSet<RegionCell>();
		var parents = new Dictionary<RegionCell,RegionCell>();
		var gScore = new Dictionary<RegionCell, float>();
		var fScore = new Dictionary<RegionCell, float>();

		openList.Add(start);
		gScore[start] = 0;
		fScore[start] = GetHeuristicEstimate(start, end);
		while(openList.Count>0) {
			float smallestFScore = float.MaxValue;
			RegionCell currentCell = null;
			foreach(var cell in openList) {
				if(fScore[cell]<smallestFScore) {
					smallestFScore = fScore[cell];
					currentCell = cell;
				}
			}
			openList.Remove(currentCell);
			closedList.Add(currentCell);

			foreach(var dir in neighborDirs) {
				var cell = GetCell(currentCell.coords+dir);
				if(cell==null) {
					continue;
				}

				// The start cell is never tested, so a path can leave an occupied start. A blocked
				// or avoided end cell is never entered, which yields null.
				if(cell.regionObject!=null &&
					(cell.regionObject.blocksPath ||
					 avoidTypes.Contains(cell.regionObject.GetType())))
				{
					continue;
				}

				if(closedList.Contains(cell)) {
					continue;
				}

				var tentativeGScore = gScore[currentCell]+1;

				if(!openList.Contains(cell)) {
					openList.Add(cell);
				}
				else if(tentativeGScore>=gScore[cell]) {
					continue;
				}

				parents[cell] = currentCell;
				gScore[cell] = tentativeGScore;
				fScore[cell] = tentativeGScore + GetHeuristicEstimate(cell, end);
			}
		}

		// No parent means the end was never reached. This also returns null when start and end are
		// the same cell.
		if(!parents.ContainsKey(end)) {
			return null;
		}

		var path = new List<RegionCell>();
		var check = end;
		// Walks parents back to the start, which has no parent, then reverses so the path runs
		// from start to end and includes both.
		while(check!=null) {
			path.Add(check);

			if(parents.ContainsKey(check)) {
				check = parents[check];
			}
			else {
				check = null;
			}
		}
		path.Reverse();
		return path;
	}

	//--------------------------------------------------------------------------------------------------
	float GetHeuristicEstimate(RegionCell a, RegionCell b) {
		return (a.GetPixelPosition()-b.GetPixelPosition()).magnitude;
	}

	/// <summary>
	/// These are the six unit steps in cube coordinates. Each sums to zero, so a neighbor always
	/// stays on the plane x+y+z=0.
	/// </summary>
	public static Vector3[] neighborDirs = {
		new Vector3(0,-1,1),
		new Vector3(1,-1,0),
		new Vector3(1,0,-1),
		new Vector3(0,1,-1),
		new Vector3(-1,1,0),
		new Vector3(-1,0,1),
	};
}
}
