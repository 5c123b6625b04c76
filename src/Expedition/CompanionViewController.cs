/*
 * Drives the companion picker and hands the view a copy of the companion list. When a companion is
 * picked, it selects that companion on the region and resolves the region's reaction tree. It
 * returns to the list once that companion reports it was deselected. Companions picked since the
 * avatar last left a cell are kept so each can be told when it leaves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RSG;

namespace BeastBreaker.Expedition {
public class CompanionViewController : MonoBehaviour {
	public CompanionView view;
	public RegionViewController region;
	public List<Companion> companions { get; private set; }
	public Companion selectedCompanion { get; private set; }
	List<Companion> activeCompanions;

	//--------------------------------------------------------------------------------------------------
	void OnEnable() {
		region.onAvatarLeaveCell += OnAvatarLeaveCell;

		view.onClickCompanion += OnClickCompanion;
		view.onClickCancel += OnClickCancel;
	}

	//--------------------------------------------------------------------------------------------------
	void OnDisable() {
		region.onAvatarLeaveCell -= OnAvatarLeaveCell;

		view.onClickCompanion -= OnClickCompanion;
		view.onClickCancel -= OnClickCancel;
	}

	//--------------------------------------------------------------------------------------------------
	public void SetCompanions(List<Companion> companions) {
		// The list is copied, so later changes to the caller's list do not change what is shown.
		// The active list is reset here as well.
		this.companions = new List<Companion>();
		foreach(var c in companions) {
			this.companions.Add(c);
		}
		view.ShowCompanions(this.companions);
		activeCompanions = new List<Companion>();
	}

	//--------------------------------------------------------------------------------------------------
	void OnClickCompanion(Companion companion) {
		selectedCompanion = companion;
		// OnDeselectActiveCompanion removes itself, so each pick adds one subscription that lasts
		// until that companion is deselected.
		selectedCompanion.onDeselect += OnDeselectActiveCompanion;
		
		activeCompanions.Add(selectedCompanion);

		view.ShowPrompt(companion);
		companion.Select(region);
		region.ResolveReactionTree();
	}

	//--------------------------------------------------------------------------------------------------
	void OnDeselectActiveCompanion() {
		selectedCompanion.onDeselect -= OnDeselectActiveCompanion;
		view.ShowCompanions(companions);
	}

	//--------------------------------------------------------------------------------------------------
	void OnClickCancel() {
		selectedCompanion.Deselect(false);
	}

	//--------------------------------------------------------------------------------------------------
	void OnAvatarLeaveCell() {
		foreach(var c in activeCompanions) {
			c.OnAvatarLeaveCell(region.region);
		}
		// A fresh list is made after notifying, so each picked companion is told about only one
		// avatar move.
		activeCompanions = new List<Companion>();
	}
}
}
