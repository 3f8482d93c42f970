using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Used for a part without its own collider: it breaks off only after every rigidbody below it has
/// been destroyed, and at once if it has none.
/// </summary>
public class PlayerDeadGutsFXColliderLess : MonoBehaviour
{
	private Vector3 m_relaxedStartLocalPos;
	
	private List<Rigidbody> m_dependentBodies = new List<Rigidbody> ();
	
	void Start()
	{
	 	m_relaxedStartLocalPos = this.transform.localPosition;
		Rigidbody[] bodies = transform.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody body in bodies)
		{
			if(body.transform != transform)
				m_dependentBodies.Add(body);	// Skipping own body for obvious reasons.
		}
	}
	
	void Update ()
	{
		// If joint broke, check if all affected bodies are gone.
		for (int i = m_dependentBodies.Count-1; i >= 0 ; i--) 
		{
			if(m_dependentBodies[i] == null)
				m_dependentBodies.RemoveAt(i);
			else
				return; //STOP CHECKING if any body exists.
		}
		
		// If everyone is gone already, then I can go too...
		BreakJoint();
	}
	
	void BreakJoint()
	{
		// Local position is restored to start pos, so that this threody is not moved too far away from parent body.
		transform.localPosition = m_relaxedStartLocalPos;
		
		// Turn this body part to a non physics based one.
		Joint[] joints = transform.GetComponentsInChildren<Joint>();
		foreach(Joint joint in joints)
		{
			Destroy(joint);
		}
	
		Rigidbody[] bodies = transform.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody body in bodies)
		{
			Destroy(body);
		}	
		
		// Destroy script so that no one ever knows...
		Destroy(this);
	}
}
