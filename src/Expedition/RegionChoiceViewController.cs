/*
 * Presents region choices and returns a promise for each one. A stack lets choices nest, and the
 * panel stays active while any choice is open.
 */
using System.Collections.Generic;
using UnityEngine;
using RSG;

namespace BeastBreaker.Expedition {
public class RegionChoiceViewController : MonoBehaviour {
	public RegionChoiceView view;

	Stack<Promise> choicePromises = new Stack<Promise>();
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
		choicePromises.Push(new Promise());
		return choicePromises.Peek();
	}

	//--------------------------------------------------------------------------------------------------
	void OnClickOption(RegionChoice.Option option) {
		if(option.doesEndChoice) {
			// The ending option's callback is queued on the reaction tree, and then the innermost
			// choice's promise is resolved. The panel hides once the depth reaches zero.
			RegionViewController.I.reactionTree.Add(option.callback, "RegionChoice: Select Option", null);

			choicePromises.Pop().Resolve();
			choiceDepth--;

			gameObject.SetActive(choiceDepth>0);
		}
		else {
			// An option that does not end the choice runs at once and leaves the choice open. Its
			// failures are only logged.
			option.callback().Catch(e=>Debug.LogError(e));
		}
	}
}
}
