/*
 * Plays a looping wind clip whose pitch and volume rise with speed. Speed comes from the player's
 * rigidbody or, when IsUsingRigidbody is false, from the main camera's velocity. Once the player
 * body is gone, it looks for a "DeadPlayer" hips rigidbody and destroys its own object if none
 * exists.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CameraWind : MonoBehaviour
{
	private Rigidbody m_playerBody;
    private float m_lastRealTime = 0.0f;
	
	
	public AudioClip SoundWind;
	public bool IsUsingRigidbody = true;
	
	
	// Use this for initialization
	void Start()
	{
		if(SoundWind == null)
		{
			Debug.LogError("CameraWind: sounds are not set properly!");
		}
		
		GameObject player = GameObject.FindWithTag("Player");
		if(player != null)
		{
			m_playerBody = player.rigidbody;
		}
		
		audio.clip = SoundWind;
		audio.loop = true;
		audio.Play();
	}
	
	void Update()
	{
        // Unscaled real time serves as the smoothing step, so easing continues when timeScale is
        // zero; on the first frame it spans the whole time since startup.
        float prevDuration = Time.realtimeSinceStartup - m_lastRealTime;
        m_lastRealTime = Time.realtimeSinceStartup;


		if(IsUsingRigidbody == true)
		{
			if(m_playerBody != null)
			{
				float speed = m_playerBody.velocity.magnitude * Time.timeScale;
				// Example: speed 20 gives (0.5)^2 = 0.25, so pitch eases toward 0.9375 and volume
				// toward 0.1; any speed of 40 or more gives t = 1, pitch 1.5, volume 0.4.
				float t = Mathf.Min(1f, Mathf.Pow(speed * 0.025f, 2f));
				
				audio.pitch = UtilityAlgebra.SmoothFloat(audio.pitch, 0.75f + t * 0.75f, 5f, prevDuration);
				audio.volume = UtilityAlgebra.SmoothFloat(audio.volume, t * 0.4f, 5f, prevDuration);
			}
			else
			{
                GameObject deadPlayer = GameObject.FindWithTag("DeadPlayer");
                if (deadPlayer != null)
                {
                    m_playerBody = PlayerAnimationHelper.GetHipsBone(deadPlayer).GetComponentInChildren<Rigidbody>();
                }

                if(m_playerBody == null)
                {
					audio.Stop();
					
					Destroy(this.gameObject);
				}
			}
		}
		else
		{
			float speed = Camera.main.velocity.magnitude * Time.timeScale;
			float t = Mathf.Min(1f, Mathf.Pow(speed * 0.025f, 2f));
			
			audio.pitch = UtilityAlgebra.SmoothFloat(audio.pitch, 0.75f + t * 0.75f, 5f, prevDuration);
			audio.volume = UtilityAlgebra.SmoothFloat(audio.volume, t * 0.4f, 5f, prevDuration);
		}
	}
	
	
	
	
}
