/*
 * One shared instance; avatarData is null until NewGame, and each NewGame replaces it with an
 * empty one.
 */
using BeastBreaker.Data;

namespace BeastBreaker {
public class GlobalGameData {
	public static GlobalGameData I { get; } = new GlobalGameData();

	public AvatarData avatarData { get; private set; }

	//--------------------------------------------------------------------------------------------------
	public void NewGame() {
		avatarData = new AvatarData();
	}
}
}
