/*
 * A crystal reveals its beast buff the first time the avatar steps on it or it becomes visible,
 * whichever comes first. After that, wasDiscovered makes later calls only resolve.
 */
using BeastBreaker.Expedition;

namespace BeastBreaker.RegionObjects
{
    public class Crystal : RegionObject
    {
        public int crystalIndex { get; set; }

        public override RSG.IPromise OnAvatarEnter(Region region)
        {
            var buff = region.stats.beastBuffs[crystalIndex];

            if (!buff.wasDiscovered)
            {
                buff.wasDiscovered = true;
                region.stats.onUpdateBuffs?.Invoke();

                RegionViewController.I.Stamp("Learned Bonus!", this.coords);
            }

            return RSG.Promise.Resolved();
        }

        public override RSG.IPromise OnBecomeVisible(Region region)
        {
            return OnAvatarEnter(region);
        }
    }
}
