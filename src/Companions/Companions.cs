/*
 * Three companions act on a clicked map position. Perfumer spawns a lure on a visible cell unless
 * the cell holds a protected object type. Researcher reveals a cell whose last seen object was
 * tracks or a crystal, then runs recon or the crystal's enter handler. Scout reveals a cell and
 * its neighbors unless the cell's object blocks the path. Researcher and Scout store the clicked
 * coords so OnAvatarLeaveCell hides the same cells again.
 */
using System;
using UnityEngine;
using UnityAsync;
using System.Collections.Generic;

using BeastBreaker.RegionObjects;
using UnityEngine.SceneManagement;

namespace BeastBreaker.Companions
{
	public class Perfumer : Expedition.Companion
	{
		public Expedition.RegionObject lurePrefab;

		/// <summary>
		/// Matched by exact runtime type, so a subclass of a listed type is not protected.
		/// </summary>
		HashSet<Type> indestructableTypes;

		void Awake ()
		{
			indestructableTypes = new HashSet<Type> { typeof (Settlement), typeof (Tower), typeof (Obstacle), typeof (Beast), typeof (Crystal) };
		}
				
		public override void OnClickCoords (Expedition.Region region, Vector3 coords)
		{
			var cell = region.GetCell (coords);
		
			if (!cell.isVisible) {
				ShowError ("Perfumer must be sent to a visible location!");
				return;
			}
			
			// A protected object ends the click with no error message and leaves the companion
			// selected.
			if (cell.regionObject != null && indestructableTypes.Contains (cell.regionObject.GetType ())) {
				return; //cannot destroy that!
			}
			
			region.SpawnObject (lurePrefab, coords);
			Deselect (true);
		}
	}
	
	public class Researcher : Expedition.Companion
	{
		public override void OnClickCoords (Expedition.Region region, Vector3 coords)
		{
			// Coords are stored before validation, so even a rejected click replaces them.
			this.coords = coords;
			
			var cell = region.GetCell (coords);
			if (cell.lastVisibleObj != null && (cell.lastVisibleObj is Tracks || cell.lastVisibleObj is Crystal)) {
				cell.SetVisible (true);
				// Branches on the current object, which may differ from the last visible one
				// checked above, hence the fallback stamp.
				if (cell.regionObject is Tracks) {
					Expedition.RegionViewController.I.PerformRecon (coords);
				} else if (cell.regionObject is Crystal) {
					cell.regionObject.OnAvatarEnter (region);
				} else {
					Expedition.RegionViewController.I.Stamp ("Nothing here!", coords);
				}
				Deselect (true);
			} else {
				ShowError ("Researcher must be sent to something to research!");
			}
		}

		public override void OnAvatarLeaveCell (Expedition.Region region)
		{
			region.GetCell (coords).SetVisible (false);
		}
	}
	
	public class Scout : Expedition.Companion
	{
		public override void OnClickCoords (Expedition.Region region, Vector3 coords)
		{
			this.coords = coords;
			
			var cell = region.GetCell (coords);
			// A blocking object makes the click do nothing, without an error.
			if (cell.regionObject == null || !cell.regionObject.blocksPath) {
				var visibleSet = new List<Expedition.RegionCell> ();
				visibleSet.Add (cell);
				visibleSet.AddRange (cell.neighbors);

				foreach (var visibleCell in visibleSet) {
					visibleCell.SetVisible (true);
				}
				Deselect (true);
			}
		}

		public override void OnAvatarLeaveCell (Expedition.Region region)
		{
			var cell = region.GetCell (coords);

			var visibleSet = new List<Expedition.RegionCell> ();
			visibleSet.Add (cell);
			visibleSet.AddRange (cell.neighbors);

			foreach (var visibleCell in visibleSet) {
					visibleCell.SetVisible (false);
			}
		}
	}
}
