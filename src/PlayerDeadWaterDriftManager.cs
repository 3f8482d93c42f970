using UnityEngine;

public class PlayerDeadWaterDriftManager : MonoBehaviour 
{
	private float LIFT = 20f; // the force that holds the objects up
	public AudioClip WaterSplashSounds;
	
    private float m_waterHeight; 
	
	private Rigidbody[] m_bodies;
	
	bool m_isSoundPlayed = false;
	bool m_splashDone = false;
	
	
	// Use this for initialization
	void Start ()
    {
	    // Without a Water-tagged object the script removes itself, leaving m_bodies null for the
	    // check in Update.
	    GameObject water = GameObject.FindWithTag ("Water");
		if(water)
		{
			m_waterHeight = water.transform.position.y;
			m_bodies = GetComponentsInChildren<Rigidbody>();
		}
		else
		{
        	Destroy(this);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_bodies == null)
			return;
		
		// for each rigid body
		foreach (Rigidbody body in m_bodies)
	    {
		    if(body == null)
			    continue;
			
			// if body is below the water surface
			if(body.position.y < m_waterHeight)
			{
				// if 1st time in the water splash has not been created yet.
				if(!m_splashDone)
				{
					GameObject splash = (GameObject)Instantiate(Resources.Load("Prefabs/WaterSplash"), body.position, Quaternion.identity);
					splash.transform.position += Vector3.down * 2;
					// Kept within 1 to 10, so a falling speed of 100 gives a factor of 5.
					float factor = Mathf.Clamp(Mathf.Abs(body.velocity.y) * 0.05f, 1f, 10f);
					
					// modify according to splash speed
					splash.particleEmitter.minEmission *= factor;
					splash.particleEmitter.maxEmission *= factor;
					
					// local velocity ignoring global gravity
					splash.particleEmitter.localVelocity *= factor;
					
					m_splashDone = true;
				}
				
				// Splash and sound each happen once per body, for the first rigidbody to go under.
				if(!m_isSoundPlayed)
				{
					m_isSoundPlayed = true;
					// The parent needs an AudioSource; falling at 12 plays at 0.6 volume, at 20 or
					// faster at full volume.
					transform.parent.audio.PlayOneShot(WaterSplashSounds, Mathf.Clamp(Mathf.Abs(body.velocity.y * 0.05f), 0, 1));
				}
				
				// Uplift!
				body.AddForce(Mathf.Max(0.75f, (Mathf.Abs(body.position.y - m_waterHeight))) * Vector3.up * LIFT * body.mass + Random.insideUnitSphere * body.mass); 
				// The lift grows with depth and is never less than 0.75 × LIFT × mass, so 2 units
				// down pushes up with 40 × mass, plus a random jitter.
				body.drag = 10f; // while under the water the drag is 10
			}
			else
			{
				body.drag = 0f; // if above the water the drag is 0
			}
		}
	}
}
