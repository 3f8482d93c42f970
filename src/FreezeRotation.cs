using UnityEngine;

/// <summary>
/// Keeps the object's rotation as it was at start, whatever its parent does (the blob shadow under
/// the rider does not spin with it).
/// </summary>
public class FreezeRotation : MonoBehaviour
{
    private Quaternion m_rotation;

    void Start()
    {
        m_rotation = transform.rotation;
    }

    void LateUpdate()
    {
        transform.rotation = m_rotation;
    }
}
