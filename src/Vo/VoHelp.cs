/*
 * Returns a uniformly random element using UnityEngine.Random, either from the list items matching
 * a predicate or from an array. With no candidates it returns default, e.g. null for reference
 * types.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vo {
public static class VoHelp {
	//--------------------------------------------------------------------------------------------------
	public static T PickRandom<T>(List<T> list, System.Predicate<T> predicate) {
		var valid = list.FindAll(predicate);
		if(valid.Count==0) {
			return default;
		}
		return valid[Random.Range(0, valid.Count)];
	}

	//--------------------------------------------------------------------------------------------------
	public static T PickRandomFromArray<T>(T[] array) {
		if(array.Length==0) {
			return default;
		}
		return array[Random.Range(0, array.Length)];
	}
}
}
