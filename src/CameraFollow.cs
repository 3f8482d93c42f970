using UnityEngine;

/// <summary>
/// The main camera's follower: behind and above its target (behind its way, so that spins do not
/// swing the camera), looking at it. In a replay it films from fixed spots along the way, moving on
/// when the target gets too far.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public enum State { Follow, ReplayCinematic }

    #region Const
    private const float CINEMATIC_MAX_DISTANCE = 25.0f;
    private const float CINEMATIC_LEAD = 15.0f;
    private const float CINEMATIC_SIDE = 5.0f;
    private const float DISTANCE = 6.0f;
    private const float HEIGHT = 2.5f;
    private const float SMOOTH_TIME = 0.2f;
    #endregion

    private static CameraFollow s_instance = null;
    public static CameraFollow Instance
    {
        get { return s_instance; }
    }

    public Transform target;
    public State cameraState = State.Follow;

    private Vector3 m_velocity = Vector3.zero;
    private Transform m_lastTarget;
    private Vector3 m_lastTargetPosition;
    private Vector3 m_direction;

    void Awake()
    {
        s_instance = this;
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        // The target's way on the ground, or its facing until it moves.
        Vector3 moved = target.position - m_lastTargetPosition;
        moved.y = 0;
        if (target != m_lastTarget)
        {
            m_lastTarget = target;
            m_direction = target.forward;
        }
        else if (moved.sqrMagnitude > 0.0001f)
        {
            m_direction = moved.normalized;
        }
        m_lastTargetPosition = target.position;

        switch (cameraState)
        {
            case State.Follow:
                Vector3 behind = target.position - m_direction * DISTANCE + Vector3.up * HEIGHT;
                transform.position = Vector3.SmoothDamp(transform.position, behind, ref m_velocity, SMOOTH_TIME);
                break;
            case State.ReplayCinematic:
                // A new spot ahead of the target and to its side once it has passed the last one.
                if ((transform.position - target.position).magnitude > CINEMATIC_MAX_DISTANCE)
                {
                    transform.position = target.position + m_direction * CINEMATIC_LEAD +
                        Vector3.Cross(Vector3.up, m_direction) * CINEMATIC_SIDE + Vector3.up * HEIGHT;
                }
                break;
        }
        transform.LookAt(target.position + Vector3.up);
    }
}
