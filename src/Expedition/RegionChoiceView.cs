/*
 * Defines a choice as a header plus options whose callbacks return promises. It renders the choice
 * as a header field and one pooled option row per option, and forwards the clicked option through
 * onClickOption.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace BeastBreaker.Expedition {
public class RegionChoice {
	public class Option {
		public string displayText;
		public Func<RSG.IPromise> callback;
		/// <summary>
		/// When false, the choice stays open after this option's callback runs.
		/// </summary>
		public bool doesEndChoice;
	}

	public string headerText;
	public List<Option> options = new List<Option>();

	//--------------------------------------------------------------------------------------------------
	public RegionChoice(string headerText) {
		this.headerText = headerText;
	}

	//--------------------------------------------------------------------------------------------------
	public void AddOption(string displayText, Func<RSG.IPromise> callback, bool doesEndChoice=true) {
		var option = new Option();
		option.displayText = displayText;
		option.callback = callback;
		option.doesEndChoice = doesEndChoice;
		options.Add(option);
	}
}

public class RegionChoiceView : MonoBehaviour {
	public Action<RegionChoice.Option> onClickOption;

	public TMP_Text headerField;
	public PrefabPool optionPool;

	//--------------------------------------------------------------------------------------------------
	public void ShowChoice(RegionChoice choice) {
		headerField.text = choice.headerText;

		// Rows from the previous choice go back to the pool before the new ones are spawned.
		optionPool.DespawnAll();
		foreach(var o in choice.options) {
			var optionView = optionPool.Spawn<RegionChoiceOptionView>();
			optionView.ShowOption(o);
			// Assigned rather than added, so a recycled row never keeps a handler from an earlier
			// use.
			optionView.onClick = OnOptionClick;
		}
	}

	//--------------------------------------------------------------------------------------------------
	void OnOptionClick(RegionChoice.Option option) {
		onClickOption?.Invoke(option);
	}
}
}
