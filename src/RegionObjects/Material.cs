/*
 * A pickup that stamps and adds materialValue to the region's materials when the avatar enters. It
 * then destroys itself, so it can be collected only once.
 */
using BeastBreaker.Expedition;
using UnityEngine;

namespace BeastBreaker.RegionObjects
{
    public class Material : RegionObject
    {
        [Header("Material")]
        public int materialValue;

        public override RSG.IPromise OnAvatarEnter(Region region)
        {
            base.OnAvatarEnter(region);

            RegionViewController.I.Stamp($"+{materialValue} materials!", this.coords);

            region.stats.materials.Gain(materialValue);
            region.DestroyObject(this);
            return RSG.Promise.Resolved();
        }
    }
}
