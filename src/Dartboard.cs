using UnityEngine;

/// <summary>
/// The dartboard of the darts level.
/// </summary>
public class Dartboard : MonoBehaviour
{
    public class Result
    {
        public int Score;
    }

    public Result PlayerResult;
}
