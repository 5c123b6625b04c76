using UnityEngine;
using RSG;

namespace BeastBreaker.Expedition {
public class RegionChoiceViewController : MonoBehaviour {
	public RegionChoiceView view;

	Promise choicePromise;
	int choiceDepth;

	//--------------------------------------------------------------------------------------------------
	void OnEnable() {
		view.onClickOption += OnClickOption;
	}

	//--------------------------------------------------------------------------------------------------
	void OnDisable() {
		view.onClickOption -= OnClickOption;
	}

	//--------------------------------------------------------------------------------------------------
	public IPromise ResolveChoice(RegionChoice choice) {
		choiceDepth++;
		gameObject.SetActive(true);
		view.ShowChoice(choice);
		choicePromise = new Promise();
		return choicePromise;
	}

	//--------------------------------------------------------------------------------------------------
	void OnClickOption(RegionChoice.Option option) {
		if(option.doesEndChoice) {
			RegionViewController.I.reactionTree.Add(option.callback, "RegionChoice: Select Option", null);

			choicePromise.Resolve();
			choiceDepth--;

			gameObject.SetActive(choiceDepth>0);
		}
		else {
			option.callback().Catch(e=>Debug.LogError(e));
		}
	}
}
}
