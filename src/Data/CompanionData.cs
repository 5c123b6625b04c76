/*
 * Asset describing a companion: its name, ability text and tracking prefab reference.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace BeastBreaker.Data {
public class CompanionData : ScriptableObject {
	public string displayName;
	public string abilityDescription;
	public AssetReferenceGameObject trackingPrefab;
}
}
