/*
 * Once the object has stopped moving, scatters randomly placed, scaled and rotated blood planes on
 * the surfaces below it, then grows them until they settle. Update first waits for a smoothed
 * per-frame movement value to fall below a threshold, then calls DrawBlood once. Later frames
 * scale each plane by a decaying growth factor, and the component removes itself when every factor
 * has run down.
 */
using UnityEngine;


public class BloodFlowScript : MonoBehaviour
{
	public Vector2 BloodSpread {
		get {
			return m_BloodSpread;
		}
		set {
			m_BloodSpread = value;
		}
	}

	public int BloodPlaneNum {
		get {
			return m_BloodPlaneNum;
		}
		set {
			m_BloodPlaneNum = value;
		}
	}

	private GameObject[] m_BloodPlanes;
	private float[] m_PlaneGrowth;
	private Color m_BloodColor = new Color(0.75f,0,0);
	private Vector2 m_BloodSpread = new Vector2(0.5f, 0.5f);
	private int m_BloodPlaneNum = 10;
	
	private Vector3 m_oldPosition = Vector3.zero;
	private float m_dist = 10f;
	
	public void SetBloodColor(Color color)
	{
		// Only RGB is scaled, so 0.75 alpha-preserving darkening applies to later planes and to
		// planes already placed.
		color.r*=0.75f;
		color.g*=0.75f;
		color.b*=0.75f;
		m_BloodColor = color;
		if (m_BloodPlanes != null)
		{
			foreach(GameObject plane in m_BloodPlanes)
			{
				if (plane != null)
					plane.renderer.material.color = color;
			}
		}
	}
	
	private void DrawBlood()
	{
		m_BloodPlanes = new GameObject[m_BloodPlaneNum];
		m_PlaneGrowth = new float[m_BloodPlaneNum];
		
		for(int i = 0 ; i < m_BloodPlanes.Length; i++)
		{
			RaycastHit hit;
			Vector3 offset = new Vector3(Random.Range(-1.25f, 1.25f) * m_BloodSpread.x, 
									 	 0,
			                             Random.Range(-1.25f, 1.25f) * m_BloodSpread.y);
			
			// Layer mask 1 limits hits to that layer; a missed ray leaves its slot null with
			// growth 0, which Update skips.
			if (Physics.Raycast( transform.position, Vector3.down + offset, out hit, 100f, 1))
			{
				Quaternion rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
				GameObject plane = (GameObject)GameObject.Instantiate(
					Resources.Load("Effects/BloodSysPrefabs/BloodPlane"), 
					hit.point + (hit.normal * 0.05f), 
					rot);
				
				Vector3 scale = plane.transform.localScale;
				scale.Scale((new Vector3(Random.Range(0.5f, 2.0f), Random.Range(0.5f, 2.0f), Random.Range(0.5f, 2.0f))));
				plane.transform.localScale = scale;
				plane.transform.Rotate(hit.normal, Random.Range(0f, 360f));
				plane.renderer.material.color = m_BloodColor;
				m_BloodPlanes[i] = plane;
				// Starts near 1.25 and decays by 0.99^5 ≈ 0.951 per second, so growth stops after
				// about 4.4 seconds.
				m_PlaneGrowth[i] = 1.25f + Random.Range(-0.05f, 0.025f);
			}
		}
	}
	
	void Update () 
	{
		if (m_BloodPlanes == null)
		{
			// An exponential average of movement: at rest it shrinks by 0.85 per frame, so from 10
			// it takes about 57 still frames to drop below 0.001.
			m_dist = m_dist * 0.85f + (m_oldPosition - transform.position).magnitude * 0.15f;
			if (m_dist > 0.001f)
			{
				m_oldPosition = transform.position;
			}
			else
			{
				DrawBlood();
			}
		}
		else
		{
			bool plane_ready = true;
			for(int i = 0; i < m_BloodPlanes.Length; i++)
			{
				if (m_PlaneGrowth[i] > 1.001f)
				{
					m_BloodPlanes[i].transform.localScale *= Mathf.Pow( m_PlaneGrowth[i], Time.deltaTime * 5.0f);
					
					m_PlaneGrowth[i] *= Mathf.Pow( 0.99f, Time.deltaTime * 5.0f);
					plane_ready = false;
				}
			}
			if (plane_ready)
			{
				// Only this component is destroyed; the planes stay in the scene.
				GameObject.Destroy(this);
			}
		}
	}
}
