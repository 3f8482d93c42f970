/*
 * Scene-object helpers. They push the camera field of view to a global shader value only when it
 * changes, find a hierarchy's root, set physics flags on every Rigidbody under an object, and
 * reparent a transform while keeping its local offsets.
 */
using UnityEngine;

public class UtilityGameObject
{
    /// <summary>
    /// Caches the last value sent so repeated calls with the same FOV skip Shader.SetGlobalFloat;
    /// the -1 start makes the first real FOV always go through.
    /// </summary>
    private static float s_OldCamFov = -1.0f;
    public static void SetCameraFOVGlobalShader(float pCamFov)
    {
        if (s_OldCamFov != pCamFov)
        {
            s_OldCamFov = pCamFov;
            Shader.SetGlobalFloat("_CAMERA_FOV", pCamFov);
        }
    }

    public static GameObject FindRootParent(GameObject pChild)
    {
        return pChild.transform.root.gameObject;
    }

    public static void SetKinematicRecursive(GameObject pObject, bool pIsKinematic)
    {
        // Passing true includes inactive children, and the object's own Rigidbody is affected too.
        Rigidbody[] rigidbodies = pObject.GetComponentsInChildren<Rigidbody>(true);
        foreach (Rigidbody r in rigidbodies)
        {
            r.isKinematic = pIsKinematic;
        }
    }
    
    public static void SetUseGravityRecursive(GameObject pObject, bool pUseGravity)
    {
        Rigidbody[] rigidbodies = pObject.GetComponentsInChildren<Rigidbody>(true);
        foreach (Rigidbody r in rigidbodies)
        {
            r.useGravity = pUseGravity;
        }
    }

    public static void ChangeParent(Transform child, Transform newParent)
    {
        Vector3 localPosition = child.localPosition;
        Quaternion localRotation = child.localRotation;
        Vector3 localScale = child.localScale;

        // Assigning parent keeps the world pose, so the saved local values are written back and
        // the child keeps its original offset relative to the new parent instead.
        child.parent = newParent;

        child.localPosition = localPosition;
        child.localRotation = localRotation;
        child.localScale = localScale;
    }

    
}
