using UnityEngine;
 
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class SkidMarkManager : MonoBehaviour
{
	private const int MAX_MARKS = 128;
	private const float MARK_WIDTH = 0.075f;
	private const float MAX_MARK_DIST = 1.5f;		//markers are only connected if they're no more than this distance away
	private const float MIN_MARK_DIST = 0.5f;		//we add no more than one mark each half metre of distance
	private int m_numMarks = 0;
	private bool m_updated = false;
	private MarkSection[] m_skidmarks;
 
	private static SkidMarkManager s_instance = null;
	/// <summary>
	/// Found lazily through the "SkidMarkManager" tag, so exactly one object in the scene must
	/// carry that tag and this component.
	/// </summary>
	public static SkidMarkManager Instance
	{ 
		get 
		{ 
			if (s_instance == null) 
				s_instance = GameObject.FindWithTag("SkidMarkManager").GetComponent<SkidMarkManager>(); 
	        return s_instance; 
	    }
	}
 
	void Awake ()
	{
		m_skidmarks = new MarkSection[MAX_MARKS];
		for (int i = 0; i < MAX_MARKS; ++i)
		{
			m_skidmarks[i] = new MarkSection();
		}
 
		if (GetComponent<MeshFilter>().mesh == null)
			GetComponent<MeshFilter>().mesh = new Mesh();
	}
 
	public int AddSkidMark (Vector3 pPos, Vector3 pNormal, float pIntensity, int pLastIndex)
	{
		// Intensity is capped at 1. A negative intensity adds nothing and returns -1, so the
		// caller's next mark starts a new chain.
		if (pIntensity > 1f)
			pIntensity = 1.0f;
 
		if (pIntensity < 0f)
			return -1;
 
		// Set the position a little above the plane, to avoid z buffer problems
		Vector3 pos = pPos + pNormal * MARK_WIDTH*2;
 
		//We may need to create a new segment for this skidmark, or we might be able to just
		//	skip it if it's very close to the last section
		//First we get the last section, if there was one
		MarkSection lastSection = null;
		// This holds a plain distance in metres, compared directly against MIN_MARK_DIST and
		// MAX_MARK_DIST.
		float dist = 0f;
		if (pLastIndex != -1)
		{
			// Get the last skidmark this one connects to
			lastSection = m_skidmarks[pLastIndex % MAX_MARKS];
 
			// See how far the prev section is from this one
			dist = (lastSection.pos - pos).magnitude;
 
			// If this new position is very close to the prev section, skip it
			if (dist < MIN_MARK_DIST)
				return pLastIndex;
 
			// Average the intensities, so we don't get a massive jump
			float averageIntensity = (pIntensity + lastSection.intensity)/2.0f;
			pIntensity = averageIntensity;
			// The previous section is changed too, so the shared edge of the quad fades smoothly.
			lastSection.intensity = averageIntensity;
		}
 
		//Start a new section
		MarkSection section = m_skidmarks[m_numMarks % MAX_MARKS];
		section.pos = pos;
		section.normal = pNormal;
		section.intensity = pIntensity;
		section.lastIndex = -1;
 
		//See if we should connect this section to the last one
		if (lastSection != null && dist < MAX_MARK_DIST)
		{
			// The strip is pIntensity * MARK_WIDTH wide and centred on pos. At intensity 1 each
			// edge sits 0.0375 either side.
			section.lastIndex = pLastIndex;
 
			Vector3 dir = section.pos-lastSection.pos;
			Vector3 sideDir = Vector3.Cross(dir, pNormal).normalized;
			section.posl = section.pos + pIntensity*sideDir*MARK_WIDTH/2.0f;
			section.posr = section.pos - pIntensity*sideDir*MARK_WIDTH/2.0f;
			section.tangent = new Vector4(sideDir.x, sideDir.y, sideDir.z, 1.0f);
 
			//Now we have the tangent we can add the cap to the last one
			if (lastSection.lastIndex == -1)
			{
				// A chain's first section had no direction of its own, so it takes this one's
				// tangent and edges to close the quad.
				lastSection.tangent = section.tangent;
				lastSection.posl = lastSection.pos + pIntensity*sideDir*MARK_WIDTH/2.0f;
				lastSection.posr = lastSection.pos - pIntensity*sideDir*MARK_WIDTH/2.0f;
			}
		}
 
		//Finally
		++m_numMarks;
		m_updated = true;
		// The caller keeps this value and passes it back as pLastIndex for the next mark.
		return m_numMarks-1;
	}
 
	void LateUpdate ()
	{
		// The mesh is rebuilt only on frames where a mark was added.
		if (!m_updated) return;
 
		m_updated = false;
 
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		// The old data is cleared first, so the smaller new vertex array never conflicts with old
		// triangle indices.
		mesh.Clear();
 
		//We only update as much mesh as we're actually using
		int numVisibleMarks = 0;
		for (int i = 0; i < m_numMarks && i < MAX_MARKS; ++i)
		{
			// A section is drawn only if it has a predecessor whose slot has not been reused yet.
			// With 200 marks, lastIndex must be above 72.
			if (m_skidmarks[i].lastIndex != -1 && m_skidmarks[i].lastIndex > m_numMarks - MAX_MARKS)
			{
				++numVisibleMarks;
			}
		}
 
		Vector3[] vertices = new Vector3[numVisibleMarks*4];
		Vector3[] normals = new Vector3[numVisibleMarks*4];
		Vector4[] tangents = new Vector4[numVisibleMarks*4];
		Color[] colours = new Color[numVisibleMarks*4];
		Vector2[] uv = new Vector2[numVisibleMarks*4];
		int[] triangles = new int[numVisibleMarks*6];
 
		// The first pass only sized the arrays exactly; this second pass fills them in the same
		// order.
		numVisibleMarks = 0;
		for (int i = 0; i < m_numMarks && i < MAX_MARKS; ++i)
		{
			if (m_skidmarks[i].lastIndex != -1 && m_skidmarks[i].lastIndex > m_numMarks - MAX_MARKS)
			{
				MarkSection section = m_skidmarks[i];
				MarkSection lastSection = m_skidmarks[section.lastIndex % MAX_MARKS];
 
				vertices[numVisibleMarks*4+0] = lastSection.posl;
				vertices[numVisibleMarks*4+1] = lastSection.posr;
				vertices[numVisibleMarks*4+2] = section.posl;
				vertices[numVisibleMarks*4+3] = section.posr;
 
				normals[numVisibleMarks*4+0] = lastSection.normal;
				normals[numVisibleMarks*4+1] = lastSection.normal;
				normals[numVisibleMarks*4+2] = section.normal;
				normals[numVisibleMarks*4+3] = section.normal;
 
				tangents[numVisibleMarks*4+0] = lastSection.tangent;
				tangents[numVisibleMarks*4+1] = lastSection.tangent;
				tangents[numVisibleMarks*4+2] = section.tangent;
				tangents[numVisibleMarks*4+3] = section.tangent;
 
				colours[numVisibleMarks*4+0] = new Color(0, 0, 0, lastSection.intensity);
				colours[numVisibleMarks*4+1] = new Color(0, 0, 0, lastSection.intensity);
				colours[numVisibleMarks*4+2] = new Color(0, 0, 0, section.intensity);
				colours[numVisibleMarks*4+3] = new Color(0, 0, 0, section.intensity);
 
				uv[numVisibleMarks*4+0] = new Vector2(0, 0);
				uv[numVisibleMarks*4+1] = new Vector2(1, 0);
				uv[numVisibleMarks*4+2] = new Vector2(0, 1);
				uv[numVisibleMarks*4+3] = new Vector2(1, 1);
 
				// Each section gives one quad (4 vertices, 6 indices). The odd write order gives
				// triangles 0-2-1 and 2-3-1 for the winding.
				triangles[numVisibleMarks*6+0] = numVisibleMarks*4+0;
				triangles[numVisibleMarks*6+2] = numVisibleMarks*4+1;
				triangles[numVisibleMarks*6+1] = numVisibleMarks*4+2;
				triangles[numVisibleMarks*6+3] = numVisibleMarks*4+2;
				triangles[numVisibleMarks*6+5] = numVisibleMarks*4+1;
				triangles[numVisibleMarks*6+4] = numVisibleMarks*4+3;
 
				++numVisibleMarks;
			}
		}
 
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.tangents = tangents;
		// Vertices are assigned before triangles, because triangles may only index vertices that
		// already exist.
		mesh.triangles = triangles;
		mesh.colors = colours;
		mesh.uv = uv;
	}
	
	private class MarkSection
	{
		public Vector3 pos = Vector3.zero;
		public Vector3 normal = Vector3.zero;
		public Vector4 tangent = Vector4.zero;
		public Vector3 posl = Vector3.zero;
		public Vector3 posr = Vector3.zero;
		public float intensity;
		public int lastIndex;
	};
}
