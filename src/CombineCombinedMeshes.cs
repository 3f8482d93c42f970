using UnityEngine;

/// <summary>
/// This script checks whether or not a combined mesh lies in one of the given collider bounds and will drop it to this one.
/// Therefore, you have one big combined mesh in one bounding volume, who could also be loaded into the memory by unity.
/// This script is only used in the map editor!
/// </summary>
public class CombineCombinedMeshes : MonoBehaviour
{
    /// <summary>
    /// This will be the bounding volumes, no combined mesh will be dropped to. Therefore, only combined meshes will be dropped that lies in one of these volumes.
    /// </summary>
    public GameObject[] BoundingVolumes = new GameObject[0];

    /// <summary>
    /// Only objects already tagged Combined when this runs are considered.
    /// </summary>
    void Start()
    {
        if (BoundingVolumes.Length == 0)
        {
            Debug.LogError("No BoundingVolumes specified!");
            return;
        }

        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Combined");
        Bounds[] bounds = new Bounds[BoundingVolumes.Length];
        for (int i = 0; i < bounds.Length; i++)
        {
            // The box is centred on the volume's position and sized by its local scale, ignoring
            // rotation and parent scale. For example, a scale of (10,4,10) gives a 10×4×10 box.
            bounds[i] = new Bounds(BoundingVolumes[i].transform.position, BoundingVolumes[i].transform.localScale);
        }

        // find combined meshes who lies in the bounds
        for (int i = 0; i < gameObjects.Length; i++)
        {
            for (int j = 0; j < bounds.Length; j++)
            {
                Renderer rend = gameObjects[i].renderer;
                Vector3 min = rend.bounds.min;
                // Both corners of the renderer's world bounds must lie inside the box. The first
                // volume that matches wins.
                if (bounds[j].Contains(min))
                {
                    Vector3 max = rend.bounds.max;
                    if (bounds[j].Contains(max))
                    {
                        rend.gameObject.transform.parent = BoundingVolumes[j].transform; // set parent so this combined mesh gets attached to the bounding volume
                        Destroy(gameObjects[i]);
                        gameObjects[i] = null;
                        break;
                    }
                }
            }
            if (gameObjects[i] != null)
            {
                // The underscore prefix marks combined meshes that fit no volume.
                gameObjects[i].name = "_" + gameObjects[i].name; // indicate this object is not dropped to any other bounds
            }
        }

        // add CombineChildMeshes script to all bounding volumes
        for (int i = 0; i < bounds.Length; i++)
        {
            // Each added component runs its own Start later and merges the meshes under that
            // volume.
            BoundingVolumes[i].AddComponent<CombineChildMeshes>();
        }
    }
}
