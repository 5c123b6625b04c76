/*
 * On selection, queues a reaction that shows a "Replace base equipment" choice. The choice's only
 * option, Cancel, deselects the companion with `false`. The queued step's promise is the choice's
 * resolution.
 */
using BeastBreaker.Data.Equipment;
using BeastBreaker.Expedition;
using RSG;

namespace BeastBreaker.Companions
{
    public class MailCarrier : Companion
    {
        public override void Select(RegionViewController rvc)
        {
            // The base selection logic runs first; the choice is then appended to the shared
            // reaction tree.
            base.Select(rvc);

            RegionViewController.I.reactionTree.Add(() =>
            {
                var cancel = new RegionChoice("Replace base equipment");

                UnityEngine.Debug.LogError("Mail Carrier logic needs to be reimplemented");
                
                cancel.AddOption("Cancel", () =>
                {
                    Deselect(false);
                    return Promise.Resolved();
                });

                return RegionViewController.I.choice.ResolveChoice(cancel);
            }, "Mail Carrier: Shop");
        }
    }
}
