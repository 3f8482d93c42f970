using UnityEngine;

/// <summary>
/// Finds the bones of a character model and sets up its animations.
/// </summary>
public static class PlayerAnimationHelper
{
    public const string HIPS_BONE_NAME = "Hips";

    /// <summary>
    /// The additive animations: the upper body leans into a turn on top of the pose that plays.
    /// </summary>
    public static readonly string[] ADDITIVE_ANIMATIONS = { "lean_left", "lean_right" };

    /// <summary>
    /// Above the poses (layer 0) and the menu's equip animations (layer 1).
    /// </summary>
    private const int ADDITIVE_LAYER = 2;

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

    /// <summary>
    /// Adds the additive animations to a model's animation: blended on top of the poses, on the
    /// hips and the bones under them. The art is missing, so their clips are blank.
    /// </summary>
    public static void AddAdditiveAnimations(Transform pHips, Animation pAnimation)
    {
        foreach (string animationName in ADDITIVE_ANIMATIONS)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = animationName;
            pAnimation.AddClip(clip, animationName);

            AnimationState state = pAnimation[animationName];
            state.layer = ADDITIVE_LAYER;
            state.blendMode = AnimationBlendMode.Additive;
            state.AddMixingTransform(pHips);
        }
    }
}
