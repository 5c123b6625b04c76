/*
 * Shows the end-of-fight panel with a message; the text is set before the panel is activated.
 */
using UnityEngine;
using TMPro;

namespace BeastBreaker.UI {
public class FightOverViewController : MonoBehaviour {
	public GameObject panel;
	public TMP_Text messageField;

	//--------------------------------------------------------------------------------------------------
	public void EndFight(string message) {
		messageField.text = message;
		panel.SetActive(true);
	}
}
}
