/*
 * Keeps a text field showing a Resource. SetResource moves the change subscription from the old
 * resource to the new one and redraws at once, and every later change redraws with
 * resource.ToString().
 */
using UnityEngine;
using TMPro;

namespace BeastBreaker.Resources {
public class ResourceView : MonoBehaviour {
	public TMP_Text textField;
	Resource resource;

	//--------------------------------------------------------------------------------------------------
	public void SetResource(Resource resource) {
		if(this.resource!=null) {
			this.resource.onChange -= OnChange;
		}

		this.resource = resource;
		resource.onChange += OnChange;
		OnChange(null);
	}

	//--------------------------------------------------------------------------------------------------
	void OnChange(ResourceChangeRecord record) {
		textField.text = resource.ToString();
	}
}
}
