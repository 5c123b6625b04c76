/*
 * An asset type with no fields of its own; loadouts hold these.
 */
using UnityEngine;

namespace BeastBreaker.Data.Equipment {
public class Equipment : ScriptableObject {
}
}
