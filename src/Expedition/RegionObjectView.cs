/*
 * Parents one region object at a time under this transform at local zero and activates it. The
 * object it replaces is moved to the scene root and deactivated.
 */
using UnityEngine;

namespace BeastBreaker.Expedition {
public class RegionObjectView : MonoBehaviour {
	RegionObject regionObject;

	//--------------------------------------------------------------------------------------------------
	public void SetObject(RegionObject obj) {
		if(regionObject!=null) {
			regionObject.transform.SetParent(null);
			regionObject.gameObject.SetActive(false);
		}

		regionObject = obj;
		if(regionObject!=null) {
			regionObject.transform.SetParent(transform);
			regionObject.transform.localPosition = Vector3.zero;
			regionObject.gameObject.SetActive(true);
		}
	}
}
}
