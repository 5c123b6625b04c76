/*
 * Debug tool that lets the player pick a companion by name, clears its used flag, and redraws the
 * companion buttons so that companion shows as available again.
 */
using System.Linq;
using BeastBreaker.Expedition;
using UnityEngine;

namespace BeastBreaker.DebugTools.Tools
{
    public class ReactivateCompanion : DebugTool
    {
        public override string name => "Reactivate Companion";
        public override bool isToggle => false;

        public ReactivateCompanion(DebugToolViewController viewController) : base(viewController)
        {
        }

        public override void Execute()
        {
            CompanionViewController companions = RegionViewController.I.companions;
            string[] companionNames = companions.companions.Select(x => x.displayName).ToArray();
            viewController.ShowChoicePopup(companionNames).Then(choice =>
            {
                // choice indexes the same list the names were built from, so this relies on that
                // list keeping its order while the popup is open.
                companions.companions[choice].Reactivate();
                companions.view.ShowCompanions(companions.companions);
            });
        }
    }
}
