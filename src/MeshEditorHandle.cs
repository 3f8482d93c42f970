using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that allows you to handle the mesh editor.
/// </summary>
public class MeshEditorHandle : MonoBehaviour
{
	/// <summary>
	/// Keys are world-space positions matched exactly; each lists the indices of all vertices
	/// sharing that position.
	/// </summary>
	private Dictionary<Vector3, List<int>> mMergedVertices;

	private Matrix4x4 mMergedVerticesMatrix = Matrix4x4.identity;

	/// <summary>
	/// Gets the merged vertices.
	/// </summary>
	/// <returns>The merged vertices.</returns>
	public Dictionary<Vector3, List<int>>.KeyCollection GetMergedVertices()
	{
		// Rebuilt when absent or when the world matrix differs from the stored one.
		if (this.mMergedVertices == null || mMergedVerticesMatrix != base.transform.localToWorldMatrix)
		{
			this.RecalculateMergedVertices();
		}
		return this.mMergedVertices.Keys;
	}

	/// <summary>
	/// Recalculates the merged vertices.
	/// </summary>
	public void RecalculateMergedVertices()
	{
		this.mMergedVertices = new Dictionary<Vector3, List<int>>();
		MeshFilter meshFilter = base.transform.GetComponent<MeshFilter>();
		Vector3[] vertices = meshFilter.sharedMesh.vertices;
		for (int i = 0; i < vertices.Length; i++)
		{
			Vector3 key = base.transform.TransformPoint(vertices[i]);
			if (!this.mMergedVertices.ContainsKey(key))
			{
				this.mMergedVertices[key] = new List<int>();
			}
			this.mMergedVertices[key].Add(i);
		}
	}

	/// <summary>
	/// Sets the merged vertex according to its old and new position.
	/// </summary>
	/// <param name="oldPos">Old position.</param>
	/// <param name="newPos">New position.</param>
	public void SetMergedVertex(Vector3 oldPos, Vector3 newPos)
	{
		// oldPos must be an existing key, or this throws. If newPos is already a key, its index
		// list is replaced.
		List<int> list = this.mMergedVertices[oldPos];
		this.mMergedVertices.Remove(oldPos);
		this.mMergedVertices[newPos] = list;
		MeshFilter meshFilter = base.transform.GetComponent<MeshFilter>();
		Vector3[] vertices = meshFilter.sharedMesh.vertices;
		Vector3 oldLocalPos = base.transform.InverseTransformPoint(oldPos);
		Vector3 newLocalPos = base.transform.InverseTransformPoint(newPos);
		for (int i = 0; i < vertices.Length; i++)
		{
			// Matching is by local position within 0.0001, not by the stored index list.
			if ((vertices[i] - oldLocalPos).magnitude < 0.0001f)
			{
				vertices[i] = newLocalPos;
			}
		}
		// Writes to the shared mesh, so every object using this mesh asset changes. Bounds and
		// normals are then recomputed.
		meshFilter.sharedMesh.vertices = vertices;
		meshFilter.sharedMesh.RecalculateBounds();
		meshFilter.sharedMesh.RecalculateNormals();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		Debug.LogWarning("MeshEditorHandle: remove this from scene! Object: " + base.gameObject.name);
		// The component removes itself at play time, so these helpers work only before Start runs.
		UnityEngine.Object.Destroy(this);
	}
}
