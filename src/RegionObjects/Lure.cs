/*
 * A region object with no members of its own; Beast heads for lures as it does for crystals.
 */
using BeastBreaker.Expedition;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.RegionObjects
{
    public class Lure : RegionObject
    {

    }
}
