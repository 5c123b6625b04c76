/*
 * Draws one map cell: it places itself from the cell's coordinates, toggles the unexplored and
 * fog-of-war overlays, and shows the cell's object through its RegionObjectView. It listens to the
 * cell's change actions while enabled and bound. Rebinding moves those subscriptions to the new
 * cell.
 */
using UnityEngine;

namespace BeastBreaker.Expedition {
public class RegionCellView : MonoBehaviour {
	public RegionCell cell { get; private set; }
	public RegionView regionView { get; private set; }
	
	public GameObject fogOfWar;
	public GameObject unexplored;
	public RegionObjectView objectView;

	//--------------------------------------------------------------------------------------------------
	void OnEnable() {
		StartListeners();
	}

	//--------------------------------------------------------------------------------------------------
	void OnDisable() {
		StopListeners();
	}

	//--------------------------------------------------------------------------------------------------
	public void SetCell(RegionCell cell, RegionView regionView) {
		// Unsubscribing from the old cell first keeps its changes from redrawing this view after
		// rebinding.
		if(this.cell!=null) {
			StopListeners();
		}

		this.cell = cell;
		this.regionView = regionView;

		transform.localPosition = regionView.CoordsToWorld(cell.coords);
		name = cell.coords.ToString();

		bool alwaysVisible = cell.regionObject!=null && cell.regionObject.alwaysVisible;
		// Unexplored means never seen and holding no always-visible object. Fog means seen before
		// but not visible now, so the two overlays never show together.
		unexplored.SetActive(!cell.wasVisible && !alwaysVisible);
		fogOfWar.SetActive(!cell.isVisible && !unexplored.activeSelf);
		
		objectView.SetObject(cell.regionObject);
		if(cell.regionObject!=null) {
			cell.regionObject.SetIsInFog(fogOfWar.activeSelf);
		}

		StartListeners();
	}

	//--------------------------------------------------------------------------------------------------
	void StartListeners() {
		if(cell==null) {
			return;
		}

		cell.onChangeVisibility += OnChangeVisibility;
		cell.onChangeObject += OnChangeObject;
	}

	//--------------------------------------------------------------------------------------------------
	void StopListeners() {
		if(cell==null) {
			return;
		}

		cell.onChangeVisibility -= OnChangeVisibility;
		cell.onChangeObject -= OnChangeObject;
	}

	//--------------------------------------------------------------------------------------------------
	void OnChangeVisibility() {
		bool alwaysVisible = cell.regionObject!=null && cell.regionObject.alwaysVisible;
		unexplored.SetActive(!cell.wasVisible && !alwaysVisible);
		fogOfWar.SetActive(!cell.isVisible && !unexplored.activeSelf);

		if(cell.isVisible) {
			// Only a visible cell updates the shown object. A cell that was seen but is now hidden
			// keeps its last shown object and switches it to the fog sprite.
			objectView.SetObject(cell.regionObject);
			if(cell.regionObject!=null) {
				cell.regionObject.SetIsInFog(false);
			}
		}
		else if(cell.wasVisible) {
			if(cell.regionObject!=null) {
				cell.regionObject.SetIsInFog(true);
			}
		}
	}

	//--------------------------------------------------------------------------------------------------
	void OnChangeObject() {
		// Changes in cells out of view are not drawn, so the last known object stays on screen.
		if(cell.isVisible) {
			objectView.SetObject(cell.regionObject);
		}
	}
}
}
