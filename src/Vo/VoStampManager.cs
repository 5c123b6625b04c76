/*
 * Floats text stamps. Stamp places a pooled text and calls onShow at once. Each frame, Update
 * raises every stamp by riseSpeed per second until its age reaches duration, then hides it, drops
 * it and calls onComplete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class VoStampManager : VoSingleton<VoStampManager> {
	class Stamped {
		public TMP_Text field;
		public StampInfo info;
		public float age;
		public Action onComplete;
	}

	public PrefabPool stampPool;
	List<Stamped> stamps = new List<Stamped>();

	//--------------------------------------------------------------------------------------------------
	public void Stamp(string text, Color color, Vector3 worldPos, StampInfo info, Action onShow, Action onComplete) {
		var field = stampPool.Spawn<TMP_Text>();
		field.text = text;
		field.color = color;
		field.transform.position = worldPos;
		stamps.Add(new Stamped { field = field, info = info, onComplete = onComplete });
		onShow?.Invoke();
	}

	//--------------------------------------------------------------------------------------------------
	void Update() {
		// Loops over a copy because finished stamps are removed, and onComplete may start new
		// ones.
		foreach(var stamp in stamps.ToArray()) {
			stamp.age += Time.deltaTime;
			stamp.field.transform.position += Vector3.up*(stamp.info.riseSpeed*Time.deltaTime);
			if(stamp.age>=stamp.info.duration) {
				stamp.field.gameObject.SetActive(false);
				stamps.Remove(stamp);
				stamp.onComplete?.Invoke();
			}
		}
	}
}
