/*
 * Builds character GameObjects from generator config strings. The player model gets a board, the
 * ride pose, the Ignore Raycast layer, and shadows and materials that depend on quality. A
 * camera-followed copy of the current player is built for replays, and pedestrians get a plainer
 * model. InstantiatePlayerGhost feeds the saved character config plus the equipped items into
 * InstantiatePlayerModel, which uses UtilityGameObject.ChangeParent for the board and
 * UtilityQuality for the board and the blob shadow.
 */
using UnityEngine;

/// <summary>
/// Utility comon methods related to the user / player
/// </summary>
public static class UtilityPlayer
{
    /// <summary>
    /// Instantiates the current user with the ride pose only;
    /// will set his layer to Ignore Raycast recursively, and
    /// make the main camera follow him
    /// Note : check Scripts/Character/PlayerAnimationHelper for poses!
    /// </summary>
    /// <returns>The GameObje represeting the player in the ride pose</returns>
    public static GameObject InstantiatePlayerGhost()
    {
        PlayerInventory inventory = new PlayerInventory();
        // The character config and the equipped-items string are concatenated into one generator
        // config.
        GameObject playerModel = InstantiatePlayerModel(
            DatabaseDeprecated.Instance.CharacterGeneratorConfigString + inventory.EquippedItemsString, GUIMySettings.Quality);
        CameraFollow camera = Camera.main.GetComponent<CameraFollow>();
        // The camera follows the hips bone rather than the root, so it tracks the animated body.
        camera.target = PlayerAnimationHelper.GetHipsBone(playerModel);
        camera.cameraState = CameraFollow.State.ReplayCinematic;
        return playerModel;
    }

    public static GameObject InstantiatePlayerModel(string pGeneratorConfig, int pMaterialQuality)
    {
        CharacterGenerator generator = CharacterGenerator.CreateWithConfig(pGeneratorConfig);
        GameObject result = generator.Generate(pMaterialQuality);

        PlayerAnimationHelper.AddAdditiveAnimations(PlayerAnimationHelper.GetHipsBone(result), result.animation);

        GameObject freebord = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Freebord"));

        freebord.name = "Freebord";

        // ChangeParent keeps the prefab's own local offset, placing the board relative to the
        // character root.
        UtilityGameObject.ChangeParent(freebord.transform, result.transform);
        result.animation.Play(EAnimationPose.RIDE.ToString());



        int layer = LayerMask.NameToLayer("Ignore Raycast");
        // The layer loop runs after reparenting, so the board's transforms also switch;
        // GetComponentsInChildren without true skips inactive objects.
        foreach (Transform trans in result.GetComponentsInChildren<Transform>())
        {
            trans.gameObject.layer = layer;
        }

        // Only the root renderer loses shadows below high quality; the board's renderers are
        // handled by UtilityQuality.
        if (pMaterialQuality != GUIMySettings.QUALITY_HIGH)
        {
            result.renderer.castShadows = false;
            result.renderer.receiveShadows = false;
        }

        UtilityQuality.HandleQualityForGameObject(freebord);

        // A quality of -1 makes the board translucent with an additive shader tinted at a quarter
        // of white, and it also skips the blob shadow below.
        if (pMaterialQuality == -1)
        {
            // use additive shader
            Renderer[] rs = freebord.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in rs)
            {
                // Renderer.materials returns per-renderer copies, so the edited array must be
                // assigned back to take effect.
                Material[] ms = r.materials;
                foreach (Material material in ms)
                {
                    material.shader = Shader.Find("Mobile/Particles/Additive Culled");
                    material.SetColor("_TintColor", Color.white * 0.25f);
                }
                r.materials = ms;
            }
        }


        if (pMaterialQuality != -1)
        {
            GameObject shadow = UtilityQuality.HandleBlobShadow(result.transform);
            if (shadow != null)
            {
                // FreezeRotation is added only when UtilityQuality actually returned a shadow
                // object.
                shadow.AddComponent<FreezeRotation>();
            }
        }

        return result;
    }

    public static GameObject InstantiatePedestrianModel(string pGeneratorConfig)
    {
        CharacterGenerator generator = CharacterGenerator.CreateWithConfig(pGeneratorConfig);
        // Pedestrians use the current quality setting and get no board, extra animations or layer
        // change.
        GameObject result = generator.Generate(GUIMySettings.Quality);

        if (GUIMySettings.Quality != GUIMySettings.QUALITY_HIGH)
        {
            result.renderer.castShadows = false;
            result.renderer.receiveShadows = false;
        }

        return result;
    }
}
