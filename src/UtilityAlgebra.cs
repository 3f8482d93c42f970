/*
 * Small math helpers: two rate-limited steps that move a float or a vector toward a target by at
 * most a speed times a frame time, and an offset that measures how far a point sits from a line
 * segment.
 */
using UnityEngine;

public class UtilityAlgebra 
{
    public static float SmoothFloat(float pCurrent, float pNext, float pMaxV)
    {
        return SmoothFloat(pCurrent, pNext, pMaxV, Time.deltaTime);
    }

    /// <summary>
    /// Moves pCurrent toward pNext by at most pMaxV * pTimeDelta and snaps to pNext once the gap is
    /// smaller. For example, 0 toward 10 at 5 per second over 0.1 s gives 0.5.
    /// </summary>
    public static float SmoothFloat(float pCurrent, float pNext, float pMaxV, float pTimeDelta)
    {
        float diff = pNext - pCurrent;
        float maxD = pMaxV * pTimeDelta;

        if (Mathf.Abs(diff) < maxD)
            return pNext;

        return pCurrent + maxD * Mathf.Sign(diff);
    }

    public static Vector3 SmoothVector(Vector3 pCurrent, Vector3 pNext, float pMaxV)
    {
        Vector3 diff = pNext - pCurrent;
        float maxD = pMaxV * Time.deltaTime;

        if (diff.magnitude < maxD)
            return pNext;

        return pCurrent + maxD * diff.normalized;
    }
    
    /// <summary>
    /// Projects the point onto the segment from p_LinePos to p_LinePos + p_LineNormal using k = ((P
    /// - L)·N)/(N·N). When k falls outside 0..1, the foot of the projection lies off the segment
    /// and zero is returned, so zero can mean either off the segment or on it. For example,
    /// L=(0,0,0), N=(10,0,0), P=(3,4,0) gives k 0.3 and (0,4,0).
    /// </summary>
    public static Vector3 GetVectorToLine(Vector3 p_PointPos, Vector3 p_LinePos, Vector3 p_LineNormal)
    {
        float numerator = (p_PointPos[0] * p_LineNormal[0] + p_PointPos[1] * p_LineNormal[1] + p_PointPos[2] * p_LineNormal[2] - p_LinePos[0] * p_LineNormal[0] - p_LinePos[1] * p_LineNormal[1] - p_LinePos[2] * p_LineNormal[2]);
        float denominator = (p_LineNormal[0] * p_LineNormal[0] + p_LineNormal[1] * p_LineNormal[1] + p_LineNormal[2] * p_LineNormal[2]);

        float k = numerator / denominator;
        if (k > 1 || k < 0)
        {
            return Vector3.zero;
        }

        return p_PointPos - (p_LinePos + p_LineNormal * k);
    }
}
