/*
 * Base behaviour for anything placed on a map cell. It carries movement and visibility flags,
 * spawn spacing rules used by the generator, and overridable hooks for the avatar entering or
 * leaving and for the object being revealed or destroyed. By default each hook returns an
 * already-resolved promise.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BeastBreaker.Expedition {
public class RegionObject : MonoBehaviour {
	public string displayName;
	public SpriteRenderer visibleSprite;
	public SpriteRenderer fogSprite;

	[Header("Game Rules")]
	public bool blocksPath;
	public bool alwaysVisible;

	[System.Serializable]
	public class SpawnRelationship {
		public int minDist;
		public RegionObject otherObject;
	}
	[Header("Generation Rules")]
	public List<SpawnRelationship> relationships;

	public Vector3 coords { get; set; }
	/// <summary>
	/// Set by OnAvatarEnter and cleared by OnAvatarExit, so overrides that skip the base calls
	/// leave it unchanged.
	/// </summary>
	public bool isOccupied { get; private set; }

	//--------------------------------------------------------------------------------------------------
	public void SetIsInFog(bool inFog) {
		visibleSprite.gameObject.SetActive(!inFog);
		fogSprite.gameObject.SetActive(inFog);
	}

	//--------------------------------------------------------------------------------------------------
	public virtual RSG.IPromise OnAvatarEnter(Region region) {
		isOccupied = true;
		return RSG.Promise.Resolved();
	}

	//--------------------------------------------------------------------------------------------------
	public virtual RSG.IPromise OnAvatarExit(Region region) {
		isOccupied = false;
		return RSG.Promise.Resolved();
	}

	//--------------------------------------------------------------------------------------------------
	public virtual RSG.IPromise OnBecomeVisible(Region region) {
		return RSG.Promise.Resolved();
	}

	//--------------------------------------------------------------------------------------------------
	public virtual RSG.IPromise OnDestroyed(Region region) {
		if(isOccupied) {
			// Destroying an occupied object runs the exit hook first, so exit logic still happens.
			return OnAvatarExit(region);
		}
		return RSG.Promise.Resolved();
	}

	//--------------------------------------------------------------------------------------------------
	public bool IsValidCell(RegionCell cell, Region region) {
		var p = cell.coords;

		if(cell.regionObject!=null) {
			return false;
		}

		foreach(var relation in relationships) {
			// The search radius is minDist-1, so with minDist 3 the other object must be at least
			// 3 steps away. A minDist of 0 or 1 adds no constraint, because the cell itself is
			// already known to be empty.
			if(region.IsObjectInRange(p, relation.minDist-1, relation.otherObject.GetType())) {
				return false;
			}
		}
		
		return true;
	}
}
}
