/*
 * Debug tool that marks every cell of the current region visible in one pass, with nothing here to
 * restore the previous visibility.
 */
using BeastBreaker.Expedition;

namespace BeastBreaker.DebugTools.Tools
{
    public class RevealMap : DebugTool
    {
        public override string name => "Reveal Map";
        public override bool isToggle => false;

        public RevealMap(DebugToolViewController viewController) : base(viewController)
        {
        }

        public override void Execute()
        {
            foreach (var cell in RegionViewController.I.region.allCells)
            {
                cell.SetVisible(true);
            }
        }
    }
}
