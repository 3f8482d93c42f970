using UnityEngine;

/// <summary>
/// Plays a random pain sound for a dying pedestrian.
/// Attach this to a gameobject that has an audio source.
/// </summary>
[RequireComponent (typeof (AudioSource))]
public class PedestrianDeadSoundManager : MonoBehaviour {
    public AudioClip[] PainSounds;
	
	// Use this for initialization
	void Start () {
        // An empty or unset array is logged, and no sound is played.
        if (PainSounds == null || PainSounds.Length < 1)
        {
            Debug.LogError("PedestrianDeadSoundManager: sounds are not set properly!");
            return;
        }

        // Picks one clip at random and plays it once at a random volume from 0.5 to 1.
        audio.PlayOneShot(PainSounds[Random.Range(0, PainSounds.Length)], Random.Range(0.5F, 1F));
	}
}
