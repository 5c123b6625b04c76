/*
 * SceneTransitioner calls this on each loaded MonoBehaviour that implements it.
 */
namespace BeastBreaker {
public interface ISceneDataReceiver {
	void OnReceivedData(SceneData data);
}
}
