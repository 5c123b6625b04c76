using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BeastBreaker {
public class SceneTransitioner {
	public enum SceneID { BeastsVisionDuel }

	public static SceneTransitioner I { get; } = new SceneTransitioner();

	// What the last transition handed on.
	public SceneData sceneData { get; private set; }

	//--------------------------------------------------------------------------------------------------
	public void TransitionToScene(SceneID id, params object[] data) {
		SceneManager.LoadScene(id.ToString());
		sceneData = new SceneData(data);
		foreach(var receiver in Object.FindObjectsOfType<MonoBehaviour>().OfType<ISceneDataReceiver>()) {
			receiver.OnReceivedData(sceneData);
		}
	}
}
}
