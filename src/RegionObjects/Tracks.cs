/*
 * A region object type that adds no members of its own.
 */
using BeastBreaker.Expedition;
using UnityEngine;

namespace BeastBreaker.RegionObjects
{
    public class Tracks : RegionObject
    {
        
    }
}
