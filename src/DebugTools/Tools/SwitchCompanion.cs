/*
 * Debug tool that swaps one chosen companion for any companion defined in data. The first popup
 * picks the slot to replace. The second lists every CompanionData asset loaded through
 * Addressables under the "CompanionData" key. The picked companion's tracking prefab is then
 * loaded, and its Companion component is written into that slot before the companion bar is
 * rebuilt.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BeastBreaker.Data;
using BeastBreaker.Expedition;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.DebugTools.Tools
{
    public class SwitchCompanion : DebugTool
    {
        public override string name => "Switch Companion";
        public override bool isToggle => false;

        public SwitchCompanion(DebugToolViewController viewController) : base(viewController)
        {
        }

        public override void Execute()
        {
            string[] companions = RegionViewController.I.chosenCompanions.Select(x => x.displayName).ToArray();
            viewController.ShowChoicePopup(companions).Then(OnCompanionChosen);
        }

        private async void OnCompanionChosen(int choice)
        {
            IList<CompanionData> companions = await Addressables.LoadAssetsAsync<CompanionData>("CompanionData", null).Task;
            string[] companionNames = companions.Select(x => x.displayName).ToArray();
            viewController.ShowChoicePopup(companionNames).Then<Task>(async newChoice =>
            {
                GameObject prefab = await companions[newChoice].trackingPrefab.LoadAssetAsync().Task;
                // choice is the slot index from the first popup, captured by this closure and not
                // the index into the loaded data list.
                RegionViewController.I.chosenCompanions[choice] = prefab.GetComponent<Companion>();
                RegionViewController.I.companions.SetCompanions(RegionViewController.I.chosenCompanions);
            });
        }
    }
}
