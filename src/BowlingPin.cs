using UnityEngine;

/// <summary>
/// A bowling pin.
/// </summary>
public class BowlingPin : MonoBehaviour
{
    public bool IsDown
    {
        get { return false; }
    }
}
