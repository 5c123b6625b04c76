using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace BeastBreaker {
public class SceneTransitioner {
	public enum SceneID { BeastsVisionDuel }

	public static SceneTransitioner I { get; } = new SceneTransitioner();

	// What the last transition handed on.
	public SceneData sceneData { get; private set; }

	//--------------------------------------------------------------------------------------------------
	public void TransitionToScene(SceneID id, params object[] data) {
		sceneData = new SceneData(data);
		// The scene loads in the next frame: its own receivers get the data once it has loaded.
		UnityAction<Scene, LoadSceneMode> onLoaded = null;
		onLoaded = (scene, mode) => {
			// Unsubscribing first makes this handler run for one load only, even if a receiver
			// starts another transition.
			SceneManager.sceneLoaded -= onLoaded;
			foreach(var receiver in Object.FindObjectsOfType<MonoBehaviour>().OfType<ISceneDataReceiver>()) {
				receiver.OnReceivedData(sceneData);
			}
		};
		SceneManager.sceneLoaded += onLoaded;
		// The scene is loaded by the enum member's name, so each SceneID must match a scene name
		// exactly.
		SceneManager.LoadScene(id.ToString());
	}
}
}
