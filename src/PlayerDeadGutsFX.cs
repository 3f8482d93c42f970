using UnityEngine;

public class PlayerDeadGutsFX : MonoBehaviour
{
	private Vector3 m_relaxedStartLocalPos;
	private float m_relaxedStartLength = 0.0f;
	public float BreakForce = 25;
	
	private bool m_isGoreEnabled = true;
	
	public void GoreOFF()
	{
		// Break.
		BreakForce = Mathf.Infinity;
		// The infinite break force is pushed to the joint before gore is switched off, so physics
		// can no longer tear the part loose either.
		ActivateBreakForce();
		
		m_isGoreEnabled = false;
	}
	
	public void Break()
	{
		if(m_isGoreEnabled && transform.name.Contains("Head"))
		{	
			// Only parts whose name contains "Head" break on request; the force argument is
			// ignored.
			OnJointBreak(0);
		}
	}
	
	public void ActivateBreakForce()
	{
		CharacterJoint myJoint = GetComponent<CharacterJoint>();
		if(myJoint)
		{
			myJoint.breakForce = BreakForce;
		}
	}
	
	void Start ()
	{
	 	m_relaxedStartLocalPos = this.transform.localPosition;
		m_relaxedStartLength = m_relaxedStartLocalPos.magnitude;
	}
	
	void Update ()
	{
		// With a start distance of 0.4 from the parent, the part breaks once it is dragged beyond
		// 1.4.
		if(m_isGoreEnabled)
		{
			// Check if the body part has been dragged too far out of it's original location.
			if(m_relaxedStartLength + 1.0f < this.transform.localPosition.magnitude)
			{
				OnJointBreak(0);
			}
		}
	}
	
	void OnJointBreak(float breakForce)
	{
		if(m_isGoreEnabled)
		{
			// Inform player script that it should de-activate visual gore.
			this.gameObject.SendMessageUpwards("OnPlayerHitHard");
			
			// Turn this body part to a non physics based one.
			Break(this.transform, m_relaxedStartLocalPos);
			
			// Enable blood flow on all body parts.
			foreach (BloodFlowScript flow  in transform.root.GetComponentsInChildren<BloodFlowScript>(false))
			{
				flow.enabled = true;
			}
			
			// Blood skid effects all over our transform hierarchy start drawing.
			foreach (BloodSkidEffect blood  in transform.root.GetComponentsInChildren<BloodSkidEffect>(false))
			{
				blood.DoDraw = true;
			}
					
		    // Guts FX prefab is loaded.
		    GameObject gutsFX = (GameObject)Instantiate(Resources.Load("Effects/GutsFX"), transform.position, Quaternion.identity);
			// Parented to this part's parent so the effect moves with the body; it is removed
			// after 12 seconds.
			gutsFX.transform.parent = transform.parent;
			Destroy (gutsFX, 12F);
			
			// Destroy script so that no one ever knows...
			Destroy(this);
		}
	}
	
	private static void Break(Transform transform, Vector3 RelaxedStartLocalPos)
	{
		// Snapping back to the rest position with zero scale hides the part while it stays in the
		// hierarchy.
		transform.localPosition = RelaxedStartLocalPos;
		transform.localScale = Vector3.zero;
		
		Collider[] colliders = transform.GetComponentsInChildren<Collider>();
		foreach(Collider collider in colliders)
		{
			Destroy(collider);
		}
		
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
	
		// Remove bloodsplatter(clink won't be needed anymore...).
		BloodSkidEffect[] blood = transform.GetComponentsInChildren<BloodSkidEffect>();
		foreach(BloodSkidEffect b in blood)
		{
			Destroy(b);
		}
	}
}
