/*
 * Objects handed from one scene to the next; GetData<T> gives the first of type T, or default when
 * none matches.
 */
using System.Linq;

namespace BeastBreaker {
public class SceneData {
	public object[] data { get; private set; }

	//--------------------------------------------------------------------------------------------------
	public SceneData(params object[] data) {
		this.data = data;
	}

	//--------------------------------------------------------------------------------------------------
	public T GetData<T>() {
		return data.OfType<T>().FirstOrDefault();
	}
}
}
