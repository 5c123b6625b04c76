/*
 * Holds one map cell's position, neighbor links, occupying object and visibility. It announces
 * object and visibility changes through its actions so views can redraw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Vo;

namespace BeastBreaker.Expedition {
public class RegionCell {
	public Region region { get; private set; }
	public Vector3 coords { get; private set; }

	public List<RegionCell> neighbors { get; private set; }
	public RegionObject regionObject { get; private set; }

	public bool canSee { get; private set; }
	public bool isVisible { get {
		// A cell holding an always-visible object counts as visible even when nothing can see it.
		return canSee || (regionObject!=null && regionObject.alwaysVisible);
	}}
	public bool wasVisible { get; private set; }

	public RegionObject lastVisibleObj { get; private set; }

	public Action onChangeVisibility;
	public Action onChangeObject;

	//--------------------------------------------------------------------------------------------------
	public RegionCell(Region region, Vector3 coords) {
		this.region = region;
		this.coords = coords;
		this.neighbors = new List<RegionCell>();
	}

	//--------------------------------------------------------------------------------------------------
	public void SetVisible(bool flag) {
		canSee = flag;

		// The object's OnBecomeVisible is queued on the reaction tree only the first time the cell
		// becomes visible, and only if it holds an object at that moment.
		if(isVisible && !wasVisible && regionObject!=null) {
			RegionViewController.I.reactionTree.Add(
				()=> { return regionObject.OnBecomeVisible(region); }, "RegionCell: Object Visible", null
			);
		}

		if(isVisible) {
			// lastVisibleObj remembers what was last seen here, which can differ from regionObject
			// once the cell is out of view.
			lastVisibleObj = regionObject;
			wasVisible = true;
		}
		onChangeVisibility?.Invoke();
	}

	//--------------------------------------------------------------------------------------------------
	public void SetObject(RegionObject regionObject) {
		this.regionObject = regionObject;
		if(regionObject != null) {
			this.regionObject.coords = this.coords;
		}

		if(isVisible) {
			lastVisibleObj = regionObject;
		}

		onChangeObject?.Invoke();
		// Visibility is signalled too, because an always-visible object can change isVisible.
		onChangeVisibility?.Invoke();
	}

	//--------------------------------------------------------------------------------------------------
	public Vector2 GetPixelPosition() {
		var pos = new Vector2();
		// z is not needed, because on a valid cell it always equals -x-y.
		pos += VoHelp2D.GetVector(120, coords.x);
		pos += VoHelp2D.GetVector(60, coords.y);
		return pos;
	}
}
}
