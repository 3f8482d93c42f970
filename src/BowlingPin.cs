using UnityEngine;

/// <summary>
/// A bowling pin of the bowling level. It is down once it tilts further than MAX_STANDING_TILT
/// from upright.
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
}
