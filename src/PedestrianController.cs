using UnityEngine;

public class PedestrianController : MonoBehaviour
{	
	public WaypointRunner WaypointScript;
	
	/// <summary>
	/// Sounds played when pedestrian just got killed.
	/// </summary>
	public AudioClip[] PainSounds;

	/// <summary>
	/// Name of the generator prefab in config/generators folder.
	/// </summary>
	public string GeneratorConfig;

	/// <summary>
	/// Is pedestrian representation already dead.
	/// It's important to run the logic of dying only once.
	/// </summary>
	private bool m_isDead;

	public void Start()
	{
		GameObject.Destroy( this.gameObject );
	}

	private void OnTriggerEnter( Collider other )
	{
		// Waypoint movement stops on any trigger contact, even when the pedestrian is already dead
		// or has no body child.
		if(WaypointScript != null) WaypointScript.enabled = false;
		
		// GetChild(0) below needs at least one child. m_isDead keeps repeated trigger contacts
		// from rebuilding the ragdoll.
		if(!m_isDead && this.transform.childCount > 0)
		{		
			// get velocity from rigid body
			Vector3 rigidBodyVelocity = Vector3.zero;
			if(other.rigidbody != null)
			{
				// Half of the hitting body's velocity is handed to every copied rigid body. For
				// example, a hit at 20 m/s gives each bone 10 m/s.
				rigidBodyVelocity = other.rigidbody.velocity * 0.5f;
			}
			
			// transform of hips bone
			GameObject originalPedestrianBody = this.transform.GetChild(0).gameObject;
			Transform originalBoneStructure = PlayerAnimationHelper.GetHipsBone( originalPedestrianBody );

			// play sound
			PlayDeathSound();
			
			// get data to spawn dead bone structure
			GameObject deadPrefab = PlayerAnimationHelper.GetDeadPrefab(originalBoneStructure);			

			// change face to look horrified!
			PlayerAnimationPoseDeadFace deadFace = new PlayerAnimationPoseDeadFace();
			deadFace.Apply( PlayerAnimationHelper.GetHeadBone( originalPedestrianBody ) );

			// save original pose
			PlayerAnimationPoseSaver posSaver = new PlayerAnimationPoseSaver( this.transform );
			
			// prepare player for being dead
			PlayerAnimationPoseDead poseEditor = new PlayerAnimationPoseDead();
			poseEditor.Apply( originalBoneStructure );

			// get dead body bone structure
			Transform[] deadBodyJointList = PlayerAnimationHelper.GetHipsBone( deadPrefab ).GetComponentsInChildren<Transform>(true);

			// get original body bone structure
			Transform[] originalBodyJointList = originalBoneStructure.GetComponentsInChildren<Transform>();

			// copy colliders and rigid body from dead body to original body
			foreach(Transform originalBone in originalBodyJointList)
			{
				// Bones are matched by name and the first match wins. An original bone with no
				// namesake in the dead prefab gets no collider or rigid body.
				for(int i=0; i<deadBodyJointList.Length; i++)
				{
					// common for every joint point
					if(originalBone.name == deadBodyJointList[i].name)
					{
						// copy collider
						PlayerAnimationHelper.CopyCollider( originalBone, deadBodyJointList[i] );
						// copy rigid body and character joint
						PlayerAnimationHelper.CopyRigidBodyAndJoints( originalBone, deadBodyJointList[i], rigidBodyVelocity );
						break;
					}
				}
			}
			// connect all cloned character joints with rigids (optimization to not make loop)
			PlayerAnimationHelper.ConnectDeadBodyJoints( originalBodyJointList );
			
			// restore original pose
			posSaver.Apply( this.transform );

			// Destroy is deferred to the end of the frame, so the lines after destroying this
			// component still run.
			m_isDead = true;
			GameObject.Destroy( this.collider );
			GameObject.Destroy( this );
			GameObject.Destroy( this.GetComponent<PedestrianAnimationController>() );
			GameObject.Destroy( this.GetComponentInChildren<Animation>() );
		}
	}

	private void PlayDeathSound()
	{
		if(PainSounds == null || PainSounds.Length < 1)
		{
			Debug.LogError( "PedestrianDeadSoundManager: sounds are not set properly!" );
			return;
		}
		// Random.Range with ints excludes the upper bound, so every index is valid. Volume is
		// random between 0.5 and 1.
		audio.PlayOneShot( PainSounds[Random.Range(0, PainSounds.Length)], Random.Range(0.5f, 1 ) );
	}
}
