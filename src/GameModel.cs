using UnityEngine;

/// <summary>
/// The game's model, on the main camera: the game sets its state, the hand reads it.
/// </summary>
public class GameModel : MonoBehaviour {

	public static bool hasTouchedScreen;
	public string runningPlatform;
	public bool gamePaused, overSlapped;
	public AudioClip[] swishSounds;
	public float swipeDir;
	
	public static void PlaySound(AudioClip clip){
		Camera.main.audio.PlayOneShot(clip);
	}
}
