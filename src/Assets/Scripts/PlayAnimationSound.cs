/*
 * Passes a sound name to the sound manager's AddFxSound, with false as the second argument.
 */
using UnityEngine;

public class PlayAnimationSound : MonoBehaviour {

	public void PlaySound(SoundNames soundName)
    {
        Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(soundName, false);
    }
}
