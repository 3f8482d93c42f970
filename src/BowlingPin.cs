using UnityEngine;

/// <summary>
/// A bowling pin of the bowling level. It is down once it tilts further than MAX_STANDING_TILT
/// from upright. Whatever hits a standing pin (the rider's body, another pin) knocks it over, away
/// from the hit.
/// </summary>
public class BowlingPin : MonoBehaviour
{
    #region Const
    /// <summary>
    /// Degrees a pin may lean and still count as standing.
    /// </summary>
    private const float MAX_STANDING_TILT = 45.0f;
    #endregion

    #region Properties
    public bool IsDown
    {
        get { return Vector3.Dot(transform.up, Vector3.up) < Mathf.Cos(MAX_STANDING_TILT * Mathf.Deg2Rad); }
    }
    #endregion

    #region Unity Methods
    void OnCollisionEnter(Collision pCollision)
    {
        if (IsDown)
        {
            return;
        }

        // The pin falls flat, its top pointing away from what hit it.
        Vector3 away = transform.position - pCollision.transform.position;
        away.y = 0;
        if (away.sqrMagnitude < 0.0001f)
        {
            away = Vector3.forward;
        }
        transform.rotation = Quaternion.FromToRotation(transform.up, away.normalized) * transform.rotation;
    }
    #endregion
}
