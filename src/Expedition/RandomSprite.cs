/*
 * Randomizes a sprite renderer once in Awake. With hideChance .2, about one instance in five gets
 * no sprite, and the rest get a random sprite from the array, flipped horizontally at flipChance.
 */
using UnityEngine;

using Vo;

namespace BeastBreaker.Expedition {
public class RandomSprite : MonoBehaviour {
	[SerializeField, Range(0,1f)] float flipChance = .5f;
	[SerializeField, Range(0,1f)] float hideChance = .2f;
	[SerializeField] Sprite[] sprites;

	//--------------------------------------------------------------------------------------------------
	void Awake() {
		var renderer = GetComponent<SpriteRenderer>();
		renderer.sprite = Random.value<hideChance ?
			null : VoHelp.PickRandomFromArray(sprites);
		renderer.flipX = Random.value<=flipChance;
	}
}
}
