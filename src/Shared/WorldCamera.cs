/*
 * Gives its CameraShaker to others through the VoSingleton base.
 */
namespace BeastBreaker {
public class WorldCamera : VoSingleton<WorldCamera> {
	public CameraShaker shaker;
}
}
