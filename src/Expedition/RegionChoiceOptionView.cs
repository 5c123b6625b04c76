/*
 * Shows one clickable choice option. It keeps the option it was given and passes it to onClick
 * when its button is pressed, listening to the button only while enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace BeastBreaker.Expedition {
public class RegionChoiceOptionView : MonoBehaviour {
	public Action<RegionChoice.Option> onClick;

	public TMP_Text textField;
	public Button button;

	RegionChoice.Option option;

	//--------------------------------------------------------------------------------------------------
	void OnEnable() {
		button.onClick.AddListener(OnClick);
	}

	//--------------------------------------------------------------------------------------------------
	void OnDisable() {
		button.onClick.RemoveListener(OnClick);
	}

	//--------------------------------------------------------------------------------------------------
	public void ShowOption(RegionChoice.Option option) {
		this.option = option;
		textField.text = option.displayText;
	}

	//--------------------------------------------------------------------------------------------------
	void OnClick() {
		// The stored option is sent, so a reused pooled row reports whichever option it was last
		// shown.
		onClick?.Invoke(option);
	}
}
}
