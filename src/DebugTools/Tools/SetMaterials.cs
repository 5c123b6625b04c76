/*
 * Debug tool that asks for a number and passes it straight to the material counter's SetAmount, so
 * the entered value replaces the current amount rather than adding to it.
 */
using BeastBreaker.Expedition;
using UnityEngine;

namespace BeastBreaker.DebugTools.Tools
{
    public class SetMaterials : DebugTool
    {
        public override string name => "Set Materials";
        public override bool isToggle => false;

        public SetMaterials(DebugToolViewController viewController) : base(viewController)
        {
        }

        public override void Execute()
        {
            viewController.ShowValuePopup().Then(RegionViewController.I.region.stats.materials.SetAmount);
        }
    }
}
