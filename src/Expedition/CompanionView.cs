/*
 * Shows a companion picker in one of two modes: a list of pooled buttons, one per companion, or a
 * prompt for the chosen companion. Clicks on a button or on cancel are passed out through the
 * public actions, which a controller subscribes to. This class keeps no selection state of its
 * own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace BeastBreaker.Expedition {
public class CompanionView : MonoBehaviour {
	public Action<Companion> onClickCompanion;
	public Action onClickCancel;

	public PrefabPool buttonPool;
	public GameObject[] choiceObjects;
	public GameObject[] promptObjects;
	public TMP_Text promptHeader;
	public TMP_Text promptField;
	public Button cancelButton;

	//--------------------------------------------------------------------------------------------------
	void OnEnable() {
		// The cancel listener exists only while the object is enabled, so a hidden panel forwards
		// no cancel clicks.
		cancelButton.onClick.AddListener(OnClickCancel);
	}

	//--------------------------------------------------------------------------------------------------
	void OnDisable() {
		cancelButton.onClick.RemoveListener(OnClickCancel);
	}

	//--------------------------------------------------------------------------------------------------
	public void ShowCompanions(List<Companion> companions) {
		foreach(var obj in choiceObjects) {
			obj.SetActive(true);
		}
		foreach(var obj in promptObjects) {
			obj.SetActive(false);
		}

		// Existing buttons go back to the pool first, so repeated calls rebuild the list rather
		// than adding duplicate buttons.
		buttonPool.DespawnAll();
		foreach(var c in companions) {
			var buttonView = buttonPool.Spawn<CompanionButtonView>();
			buttonView.ShowCompanion(c);
			buttonView.onClick = OnCompanionClick;
		}
	}

	//--------------------------------------------------------------------------------------------------
	public void ShowPrompt(Companion companion) {
		foreach(var obj in promptObjects) {
			obj.SetActive(true);
		}
		foreach(var obj in choiceObjects) {
			obj.SetActive(false);
		}
		
		// The buttons are cleared here, so leaving the prompt needs a new ShowCompanions call to
		// rebuild the list.
		buttonPool.DespawnAll();
		promptHeader.text = companion.displayName;
		promptField.text = companion.placementHint;
	}

	//--------------------------------------------------------------------------------------------------
	void OnCompanionClick(Companion companion) {
		onClickCompanion?.Invoke(companion);
	}

	//--------------------------------------------------------------------------------------------------
	void OnClickCancel() {
		onClickCancel?.Invoke();
	}
}
}
