using UnityEngine;

/// <summary>
/// Finds the bones of a character model and sets up its animations.
/// </summary>
public static class PlayerAnimationHelper
{
    public const string HIPS_BONE_NAME = "Hips";

    public static Transform GetHipsBone(GameObject pCharacter)
    {
        foreach (Transform t in pCharacter.GetComponentsInChildren<Transform>(true))
        {
            if (t.name == HIPS_BONE_NAME)
            {
                return t;
            }
        }
        return null;
    }

    public static void AddAddiditveAnimations(Transform pHips, Animation pAnimation)
    {
    }
}
