/*
 * One button in the companion bar. ShowCompanion stores a companion, then disables the button and
 * shows the strikethrough once that companion was used. Clicks pass the stored companion to
 * onClick.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BeastBreaker.Expedition
{
    public class CompanionButtonView : MonoBehaviour
    {
        public Action<Companion> onClick;

        public TMP_Text textField;
        public Button button;
        public GameObject strikethrough;

        private Companion companion;

        private void OnEnable()
        {
            // The listener is added on enable and removed on disable, so re-enabling the object
            // never adds it twice.
            button.onClick.AddListener(OnClick);
        }

        private void OnDisable()
        {
            button.onClick.RemoveListener(OnClick);
        }

        public void ShowCompanion(Companion companion)
        {
            this.companion = companion;
            textField.text = companion.displayName;
            button.interactable = !companion.wasUsed;
            strikethrough.SetActive(companion.wasUsed);
        }

        private void OnClick()
        {
            onClick?.Invoke(companion);
        }
    }
}
