using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script merges the meshes of a game object including its children into a single mesh.
/// A single mesh is much better than many little ones, for example when the player is close to many of these small separated scene object.
/// This script is only used in the map editor!
/// </summary>
public class CombineChildMeshes : MonoBehaviour
{
    /// <summary>
    /// Groups every child mesh by material and builds one combined object per material, then
    /// removes the source renderers and filters.
    /// </summary>
    void Start ()
    {
        Dictionary<Material, List<CombineInstance>> objectPerMaterial = new Dictionary<Material, List<CombineInstance>>();
		Dictionary<string, Material> materialsFound = new Dictionary<string, Material>();

        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        foreach (MeshFilter meshFilter in meshFilters)
        {
            GameObject curGo = meshFilter.gameObject;

            MeshRenderer meshRenderer = curGo.GetComponent<MeshRenderer>();
            if (meshRenderer == null)
            {
                continue; // no renderer; nothing to be processed
            }

            Material[] materials = meshRenderer.sharedMaterials;
            // Each combined object gets exactly one material, so only single-material renderers
            // are merged.
            if (materials.Length > 1)
            {
                Debug.LogWarning("CombineChildMeshes: could not combine mesh because it has multiple materials. " + curGo.name);
                continue; // multiple materials; will not be processed
            }

			Material curMat = materials[0];
			// Materials are grouped by name, so a different material with the same name is
			// combined under the first one found.
			if (!materialsFound.ContainsKey(curMat.name))
			{
				materialsFound.Add(curMat.name, curMat);
				objectPerMaterial.Add(curMat, new List<CombineInstance>());
			}

            CombineInstance combineInstance = new CombineInstance();
            combineInstance.mesh = meshFilter.sharedMesh;
            // The world matrix is baked into the vertices, so the combined objects are correct at
            // the origin with no parent.
            combineInstance.transform = curGo.transform.localToWorldMatrix;
			objectPerMaterial[materialsFound[curMat.name]].Add(combineInstance);

            Destroy(meshRenderer);
            Destroy(curGo.GetComponent<MeshFilter>());
        }

        // create the new combined mesh
        foreach (KeyValuePair<Material, List<CombineInstance>> pair in objectPerMaterial)
        {
            GameObject newObj = new GameObject("_CombMesh");
            // CombineCombinedMeshes finds the combined objects through this tag.
            newObj.tag = "Combined";
            MeshFilter combMeshFilter = newObj.AddComponent<MeshFilter>();
            MeshRenderer combMeshRenderer = newObj.AddComponent<MeshRenderer>();
            combMeshFilter.mesh = new Mesh();
            combMeshFilter.mesh.CombineMeshes(pair.Value.ToArray());
            combMeshRenderer.sharedMaterial = pair.Key;
        }
    }
}
