/*
 * Lists debug tools as options of a RegionChoiceView and asks for input through two popups, each
 * answering with a promise. A click on an option in the list or in the choice popup runs that
 * option's callback. Listeners are added in OnEnable and removed in OnDisable, so every field must
 * be set before the object is enabled.
 */
using BeastBreaker.Expedition;
using RSG;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BeastBreaker.DebugTools
{
    public class DebugToolViewController : MonoBehaviour
    {
        public RegionChoiceView toolList;
        public RegionChoiceView choicePopup;
        public GameObject valuePopup;
        public TMP_InputField valueField;
        public Button confirmButton;

        private Promise<int> valuePromise;

        private void OnEnable()
        {
            toolList.onClickOption += OnClickOption;
            choicePopup.onClickOption += OnClickOption;
            confirmButton.onClick.AddListener(OnConfirmValue);
        }

        private void OnDisable()
        {
            toolList.onClickOption -= OnClickOption;
            choicePopup.onClickOption -= OnClickOption;
            confirmButton.onClick.RemoveListener(OnConfirmValue);
        }

        public void Initialize(DebugTool[] tools)
        {
            var list = new RegionChoice("Debug Tools");

            foreach (var tool in tools)
                list.AddOption(tool.name, () => PromiseHelpers.Invoke(tool.Execute));

            toolList.ShowChoice(list);
        }

        public IPromise<int> ShowChoicePopup(string[] options)
        {
            var promise = new Promise<int>();
            var popup = new RegionChoice("Choose");

            for (var i = 0; i < options.Length; i++)
            {
                // This copy of i keeps each option's own index; the third option resolves the
                // promise with 2 and hides the popup first.
                var index = i;
                popup.AddOption(options[i], () =>
                {
                    choicePopup.gameObject.SetActive(false);
                    promise.Resolve(index);
                    return Promise.Resolved();
                });
            }

            choicePopup.gameObject.SetActive(true);
            choicePopup.ShowChoice(popup);
            return promise;
        }

        public IPromise<int> ShowValuePopup()
        {
            valuePromise = new Promise<int>();
            valueField.text = "";
            valuePopup.SetActive(true);
            return valuePromise;
        }

        private void OnConfirmValue()
        {
            // Text that is not a whole number, such as an empty field or "1.5", leaves the popup
            // open and the promise pending.
            if (!int.TryParse(valueField.text, out var value))
                return;

            valuePopup.SetActive(false);
            valuePromise.Resolve(value);
        }

        private void OnClickOption(RegionChoice.Option option)
        {
            option.callback();
        }
    }
}
