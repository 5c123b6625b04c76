/*
 * Reuses instances of one prefab under a parent. Spawn reactivates the first inactive instance, or
 * instantiates a new one when all are active, and returns its component T. DespawnAll deactivates
 * them all without destroying any, so the pool never shrinks.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PrefabPool {
	public GameObject prefab;
	public Transform parent;

	List<GameObject> instances = new List<GameObject>();

	//--------------------------------------------------------------------------------------------------
	public T Spawn<T>() {
		var instance = instances.Find(i => !i.activeSelf);
		if(instance==null) {
			instance = Object.Instantiate(prefab, parent, false);
			instances.Add(instance);
		}
		instance.SetActive(true);
		return instance.GetComponent<T>();
	}

	//--------------------------------------------------------------------------------------------------
	public void DespawnAll() {
		foreach(var instance in instances) {
			instance.SetActive(false);
		}
	}
}
