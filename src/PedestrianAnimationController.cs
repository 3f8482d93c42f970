/*
 * Once a child Animation appears, sets it to loop, switches to CustomAnim if assigned, and starts
 * playback.
 */
using UnityEngine;

public class PedestrianAnimationController : MonoBehaviour {


	public AnimationClip CustomAnim;
	
	// Update is called once per frame
	void Update () {
		Animation anim = this.GetComponentInChildren<Animation>();
		if(anim != null)
		{
			anim.wrapMode = WrapMode.Loop;
			if(CustomAnim != null)
			{
				// remove current playing animation
				anim.AddClip(CustomAnim, CustomAnim.name);
				anim.clip = CustomAnim;
				anim.Stop();
				anim.Play();
			}
			if(!anim.isPlaying)
			{
				anim.Play();
			}
			// Disabling stops Update, so setup runs once; without an Animation it retries each
			// frame.
			this.enabled = false;
		}
	}
}
