using UnityEngine;

/// <summary>
/// Keeps the object's rotation as it was at start.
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
