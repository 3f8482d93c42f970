/*
 * Adapts a loaded scene to the chosen graphics settings. HandleQuality is a coroutine that runs in
 * stages separated by end-of-frame yields: it drops cached replacement materials, turns off camera
 * post effects, downgrades the camera, sets the screen resolution and Unity quality level, then
 * passes every root object to HandleQualityForGameObject. That method strips or weakens lights,
 * terrain detail and shadows and swaps shaders, sharing one replacement material per original
 * through a static cache. s_currentLoadingMessage reports the running stage and is emptied when
 * the coroutine finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// General methods to check quality settings and reduce graphical quality if needed
/// </summary>
public static class UtilityQuality
{
	/// <summary>
	/// Text for the stage HandleQuality is in; empty when no stage is running.
	/// </summary>
	public static string s_currentLoadingMessage = string.Empty;
	/// <summary>
	/// Maps each original material seen to its cloned replacement, or to null when it was checked
	/// and needs none, so each material is processed once per HandleQuality run.
	/// </summary>
	private static Dictionary<Material, Material> s_cachedMats = new Dictionary<Material, Material>();

	/// <summary>
	/// Time.frameCount of the last frame on which handleResolution asked for a new resolution; -1
	/// until that happens.
	/// </summary>
	private static int s_latestResolutionChangeFrame = -1;
	public static int LatestResolutionChangeFrame
	{
		get { return UtilityQuality.s_latestResolutionChangeFrame; }
	}

    /// <summary>
    /// Add a blob shadow only, if the graphiocs quality is low; else return null
    /// </summary>
    public static GameObject HandleBlobShadow(Transform pObjectTransform)
    {
        // A blob shadow is added whenever quality is below high or shadows are turned off, so it
        // stands in for real shadows.
        if (GUIMySettings.Quality != GUIMySettings.QUALITY_HIGH || !GUIMySettings.IsShadowsEnabled)
        {
            GameObject blobShadow = (GameObject)Resources.Load("Prefabs/PlayerBlobShadow");
            GameObject obj = (GameObject)Object.Instantiate(blobShadow);
            obj.transform.parent = pObjectTransform;
            // Reparenting keeps the world pose, so the prefab's local position, rotation and scale
            // are copied again to sit relative to the new parent.
            obj.transform.localPosition = blobShadow.transform.localPosition;
            obj.transform.localRotation = blobShadow.transform.localRotation;
            obj.transform.localScale = blobShadow.transform.localScale;
            return obj;
        }
        return null;
    }

    /// <summary>
	/// Lowers the graphical quality, if needed
    /// </summary>
    public static IEnumerator HandleQuality(bool p_disableCamera)
    {
		// Clones from an earlier run are destroyed and the cache emptied, so materials are judged
		// again against the current settings.
		foreach (Material m in UtilityQuality.s_cachedMats.Values) {
			if (m != null) {
				Object.Destroy(m);
			}
		}
		UtilityQuality.s_cachedMats.Clear();

		int originalCullingMask = Camera.main.cullingMask;
		if (p_disableCamera) {
			// A culling mask of zero renders no layers, hiding the scene while it is being
			// changed; the original mask is restored at the end.
			Camera.main.cullingMask = 0;
        }

        handlePostFX();
		UtilityQuality.s_currentLoadingMessage = "\n\nLOADING...\nscreen FX\n";
        // Each yield lets a frame finish, so the stage message can be drawn before the next stage
        // runs.
        yield return new WaitForEndOfFrame();

        if (GUIMySettings.Quality != GUIMySettings.QUALITY_HIGH)
        {
            setLowQualityCamera();
        }
        handleResolution();
		UtilityQuality.s_currentLoadingMessage = "\n\nLOADING...\npreparing game\n";
        yield return new WaitForEndOfFrame();

        int qualityLevelToSet;
        switch (GUIMySettings.Quality)
        {
            case GUIMySettings.QUALITY_LOW:
                qualityLevelToSet = 0;
                break;
            case GUIMySettings.QUALITY_MEDIUM:
                // Picks a level just below the middle of the list: with 6 levels, (5 * 0.5 - 0.4)
                // = 2.1 gives 2; with 4 levels, 1.1 gives 1; with 1 level, -0.4 truncates to 0.
                qualityLevelToSet = (int)((QualitySettings.names.Length - 1) * 0.5f - 0.4f);
                break;
            // High and any unrecognised setting both use the highest level.
            default:
                qualityLevelToSet = QualitySettings.names.Length - 1;
                break;
        }
        // SetQualityLevel is only called when the level actually differs.
        if (qualityLevelToSet != QualitySettings.GetQualityLevel())
        {
            QualitySettings.SetQualityLevel(qualityLevelToSet);
        }
		UtilityQuality.s_currentLoadingMessage = "\n\nLOADING...\nloading objects\n";
        yield return new WaitForEndOfFrame();

        foreach (Transform transform in Object.FindObjectsOfType(typeof(Transform)))
		{
            // Only root objects are passed, because HandleQualityForGameObject walks the whole
            // hierarchy below its argument; passing children too would process them again.
            if (transform.parent == null)
            {
                HandleQualityForGameObject(transform.gameObject);
            }
        }

		UtilityQuality.s_currentLoadingMessage = string.Empty;

		if (p_disableCamera) {
			Camera.main.cullingMask = originalCullingMask;
		}
    }

    /// <summary>
    /// Disables the post processing effects of the main camera
    /// </summary>
    public static void handlePostFX()
    {
        setPostFXState(false);
    }

    /// <summary>
    /// current bug: when these effects are changed in a game scene and don't get destroyed after scene load (only active ones),
    /// they will have a wrong enabled state after this call. This method needs to be called everytime the game scene is loaded.
    /// </summary>
    private static void setPostFXState(bool enabled)
    {
		// Each effect is only switched when the main camera carries it; missing effects are
		// skipped.
		setComponentState<GlowEffect>(enabled);
		setComponentState<SSAOEffect>(enabled);
		setComponentState<BloomAndLensFlares>(enabled);
		setComponentState<Vignetting>(enabled);
        setComponentState<AntialiasingAsPostEffect>(enabled);
    }
    
    public static void setComponentState<T>(bool enabled) where T : MonoBehaviour
    {
        // No-op when there is no main camera or it lacks a component of type T.
        if (Camera.main != null && Camera.main.GetComponent<T>() != null)
        {
            T m = Camera.main.GetComponent<T>();
            m.enabled = enabled;
        }
    }

    public static Vector2 getDesiredResolution()
    {
        int tWidth;
        int tHeight;

        // Maps the resolution setting to fixed sizes from GUIConst; an unknown value logs an error
        // and returns the current screen size, so handleResolution then changes nothing.
        switch (GUIMySettings.ScreenResolution)
        {
            case GUIMySettings.SCREEN_LOW:
                tWidth = GUIConst.Resolution.LOW_W;
                tHeight = GUIConst.Resolution.LOW_H;
                break;
            case GUIMySettings.SCREEN_MED:
                tWidth = GUIConst.Resolution.MED_W;
                tHeight = GUIConst.Resolution.MED_H;
                break;
            case GUIMySettings.SCREEN_HIGH:
                tWidth = GUIConst.Resolution.DEF_X;
                tHeight = GUIConst.Resolution.DEF_Y;
                break;
            default:
                Debug.LogError("UtilityQuality: GetDesiredResolution: unknown resolution level: " + GUIMySettings.ScreenResolution);
                return new Vector2(Screen.width, Screen.height);
        }	
        return new Vector2(tWidth, tHeight);
    }

    public static void handleResolution()
    {
        Vector2 tResolution = getDesiredResolution();

        // Compares the float target with the integer screen size, so a request is only made when a
        // dimension differs.
        if (Screen.width != tResolution.x || Screen.height != tResolution.y)
        {
			UtilityQuality.s_latestResolutionChangeFrame = Time.frameCount;
            // The tiny offset keeps a float just under a whole number, such as 767.99999, from
            // truncating to one pixel less; the new mode is always full screen.
            Screen.SetResolution((int)(tResolution.x + 0.00001f), (int)(tResolution.y + 0.00001f), true);
        }
    }

    private static void setLowQualityCamera()
    {
        if (Camera.main != null)
        {
            // Far plane is capped at 250, never raised: a far plane of 1000 becomes 250, one of
            // 100 stays 100.
            Camera.main.farClipPlane = Mathf.Min(250.0f, Camera.main.farClipPlane);
            Camera.main.clearFlags = CameraClearFlags.SolidColor;

            if (!RenderSettings.fog)
            {
                // Fog is switched on with linear mode only when the scene has none; an existing
                // fog keeps its mode and density.
                RenderSettings.fog = true;
                RenderSettings.fogDensity = 0.0075f;
                RenderSettings.fogMode = FogMode.Linear;
            }
            // Fog takes the background colour and ends at the far plane, so geometry fades into
            // the solid clear colour before it is clipped.
            RenderSettings.fogColor = Camera.main.backgroundColor;
            RenderSettings.fogEndDistance = Camera.main.farClipPlane;
            // Fog starts 85 units before the far plane, clamped at zero: far 250 gives start 165,
            // far 60 gives start 0.
            RenderSettings.fogStartDistance = Mathf.Max(0.0f, RenderSettings.fogEndDistance - 85.0f);

            GameObject cameraObject = Camera.main.gameObject;
            // DestroyImmediate removes the effects at once, before the next frame renders.
            Object.DestroyImmediate(cameraObject.GetComponent<SSAOEffect>()); // for "Set By Game" quality without low/med/high
            Object.DestroyImmediate(cameraObject.GetComponent<BloomAndLensFlares>()); // for "Set By Game" quality without low/med/high
            Object.DestroyImmediate(cameraObject.GetComponent<Vignetting>()); // for backward compatibility when switching from high to low quality
            if (GUIMySettings.Quality == GUIMySettings.QUALITY_LOW)
            {
                RenderSettings.ambientLight = Color.white;
                Camera.main.renderingPath = RenderingPath.Forward;
            }
        }
    }

    public static void HandleQualityForGameObject(GameObject pObject)
    {
        // disable light
        if (GUIMySettings.Quality == GUIMySettings.QUALITY_LOW)
        {
            // Low quality destroys every light under the object, not just its shadows.
            Light[] tLights = pObject.GetComponentsInChildren<Light>();
            foreach (Light tLight in tLights)
            {
                Object.Destroy(tLight);
            }

            // terrain
            if (pObject.GetComponent<Terrain>() != null)
            {
				Terrain tTerrain = pObject.GetComponent<Terrain>();
                tTerrain.heightmapPixelError = 200.0f;
                tTerrain.basemapDistance = 0.0f;
                if (Camera.main != null)
                {
                    // Tree distance is capped at 60% of the far plane: with far 250 trees stop at
                    // 150, or earlier if already set lower.
                    tTerrain.treeDistance = Mathf.Min(tTerrain.treeDistance, Camera.main.farClipPlane * 0.6f);
                }
                tTerrain.treeBillboardDistance = 0.0f;
                tTerrain.detailObjectDistance = 0.0f;
                tTerrain.detailObjectDensity = 0.0f;
            }
        }
        else if (GUIMySettings.Quality == GUIMySettings.QUALITY_MEDIUM)
        {
            Light[] tLights = pObject.GetComponentsInChildren<Light>();
            foreach (Light tLight in tLights)
            {
                tLight.shadows = LightShadows.None;
            }

            // terrain
            if (pObject.GetComponent<Terrain>() != null)
            {
				Terrain tTerrain = pObject.GetComponent<Terrain>();
				// These settings are scaled from their current values, so each call on the same
				// terrain scales them again.
				tTerrain.heightmapPixelError *= 5f;
                tTerrain.basemapDistance *= 0.3f;
                if (Camera.main != null)
                {
                    // With a far plane of 250, trees are capped at 175, billboards start at half
                    // the resulting tree distance and details are limited to that half as well.
                    tTerrain.treeDistance = Mathf.Min(tTerrain.treeDistance, Camera.main.farClipPlane * 0.7f);
                }
                tTerrain.treeBillboardDistance = tTerrain.treeDistance * 0.5f;
                tTerrain.detailObjectDistance = Mathf.Min(tTerrain.detailObjectDistance, tTerrain.treeDistance * 0.5f);
                // Full-detail tree count is cut to 15%, truncated: 50 becomes 7.
                tTerrain.treeMaximumFullLODCount = (int)(tTerrain.treeMaximumFullLODCount * 0.15f);
                tTerrain.detailObjectDensity = 0.0f;
            }
        }
        else if (GUIMySettings.Quality == GUIMySettings.QUALITY_HIGH)
        {
            if (!GUIMySettings.IsShadowsEnabled)
            {
                Light[] tLights = pObject.GetComponentsInChildren<Light>();
                foreach (Light tLight in tLights)
                {
                    tLight.shadows = LightShadows.None;
                }
            }
            // terrain
            if (pObject.GetComponent<Terrain>() != null)
            {
				Terrain tTerrain = pObject.GetComponent<Terrain>();
				tTerrain.heightmapPixelError *= 2f;
				tTerrain.basemapDistance *= 0.6f;
                tTerrain.treeBillboardDistance = tTerrain.treeDistance * 0.75f;
                tTerrain.detailObjectDistance = 0.0f;
				// Full-detail tree count is cut to a quarter, truncated: 50 becomes 12.
				tTerrain.treeMaximumFullLODCount = (int)(tTerrain.treeMaximumFullLODCount * 0.25f);
                tTerrain.detailObjectDensity = 0.0f;
            }
        }

        Renderer[] renderers = pObject.GetComponentsInChildren<Renderer>();
        bool isWater = false;
        foreach (Renderer render in renderers)
        {
            if (GUIMySettings.Quality != GUIMySettings.QUALITY_HIGH)
            {
                // Below high quality every renderer stops casting and receiving shadows, whatever
                // the light settings.
                render.castShadows = false;
                render.receiveShadows = false;
            }

            // sharedMaterials hands back an array copy, so replacements go into this copy and the
            // whole array is assigned back after the loop.
            Material[] objectMaterials = render.sharedMaterials;
            for (int i = 0; i < objectMaterials.Length; ++i)
            {
                Material mat = objectMaterials[i];

                if (mat == null)
                {
                    // An empty slot is renamed and logged and left as it is; the other slots are
                    // still processed.
                    render.name = render.name + " miss mat";
                    Debug.LogError("Missing material found " + render.name);
                    continue;
                }

                Material matToUse;
                // Any material whose shader name contains "Water" marks the object as water, even
                // one already in the cache.
                bool isWaterMaterial = mat.shader.name.Contains("Water");
                isWater |= isWaterMaterial;
				// On a cache hit matToUse holds the clone or null, and the shader choice below is
				// skipped.
				bool hasMaterialFound = UtilityQuality.s_cachedMats.TryGetValue(mat, out matToUse);
				if (!hasMaterialFound) {
	                string targetShaderName = null;
	                if (GUIMySettings.Quality == GUIMySettings.QUALITY_LOW)
	                {
	                    // Low quality: textured, non-particle materials go to unlit shaders;
	                    // transparent or "MyAlpha" shaders keep transparency.
	                    if (mat.HasProperty("_MainTex") && !mat.shader.name.Contains("Particle"))
	                    {
	                        if (mat.shader.name.Contains("Transparent") || mat.shader.name.Contains("MyAlpha"))
	                        {
	                            targetShaderName = "Unlit/Transparent";
	                        }
	                        else
	                        {
	                            if (mat.HasProperty("_Color"))
	                            {
	                                Color resultCol = mat.color;
	                                // A material counts as dark when any channel is below 0.4:
	                                // colour (0.5, 0.3, 0.9) fails on green and gets the coloured
	                                // unlit shader, while (0.5, 0.5, 0.5) gets the plain one.
	                                if (resultCol.r < 0.4f || resultCol.g < 0.4f || resultCol.b < 0.4f)
	                                {
	                                    targetShaderName = "Unlit/Texture Colored";
	                                }
	                            }
	                            if (targetShaderName == null)
	                            {
	                                targetShaderName = "Unlit/Texture";
	                            }
	                        }
	                    }
	                    else if (mat.shader.name == "Toon/Lighted Outline Color" || mat.shader.name == "Toon/Unlit Outline Color" || mat.shader.name == "VertexLit Simple")
	                    {

	                        targetShaderName = "Unlit Simple Color";
	                    }
	                }
	                else if (GUIMySettings.Quality == GUIMySettings.QUALITY_MEDIUM)
	                {
	                    if (mat.shader.name == "Toon/Lighted" || mat.shader.name == "Toon/Lighted Outline")
	                    {
	                        // Only an exactly white tint gets the Mobile variant; any tinted
	                        // material gets the standard one.
	                        if (mat.color == Color.white)
	                        {
	                            targetShaderName = "Mobile/Diffuse";
	                        }
	                        else
	                        {
	                            targetShaderName = "Diffuse";
	                        }
	                    }
	                    else if (mat.shader.name == "Toon/Lighted Bumped" || mat.shader.name == "Toon/Lighted Outline Bumped")
	                    {
	                        if (mat.color == Color.white)
	                        {
	                            targetShaderName = "Mobile/Bumped Diffuse";
	                        }
	                        else
	                        {
	                            targetShaderName = "Bumped Diffuse";
	                        }
	                    }
	                    else if (mat.shader.name == "Toon/Lighted Outline Color" || mat.shader.name == "Toon/Unlit Outline Color")
	                    {
	                        targetShaderName = "VertexLit Simple";
	                    }
	                }
	                else if (GUIMySettings.Quality == GUIMySettings.QUALITY_HIGH)
	                {
	                    // At high quality the choice goes by the material's name, not its shader.
	                    if (mat.name.Contains("SimpleColor"))
	                    {
	                        targetShaderName = "VertexLit Simple";
	                    }
	                }

	                // A clone is only made when a target was chosen and differs from the current
	                // shader, so the shared original stays unchanged for other users.
	                if (targetShaderName != null && mat.shader.name != targetShaderName)
	                {
	                    matToUse = (Material)Object.Instantiate(mat);
						UtilityQuality.s_cachedMats.Add(mat, matToUse);
                    matToUse.shader = Shader.Find(targetShaderName);
                    // The clone is cached before the shader is looked up, so a failed lookup is
                    // logged once and not retried until the cache is cleared.
                    if (!matToUse.shader.isSupported)
                    {
                        Debug.LogError("Shader(" + targetShaderName + "-" + matToUse.shader.name + ") not found or not supported");
                    }
                }
	                else {
						// Null records that this material was checked and needs no replacement, so
						// later renderers skip the checks.
						UtilityQuality.s_cachedMats.Add(mat, null);
	                }

	                // Water tiling is set only on a cache miss, once per material per run; without
	                // a clone it is written into the shared material.
	                if (isWaterMaterial)
	                {
	                    if (matToUse != null)
	                    {
	                        matToUse.mainTextureScale = new Vector2(100, 100);
	                    }
	                    else
	                    {
	                        mat.mainTextureScale = new Vector2(100, 100);
	                    }
	                }
				}
                if (matToUse != null)
                {
                    objectMaterials[i] = matToUse;
                }
            }
            render.sharedMaterials = objectMaterials;
        }
        if (isWater)
        {
            // One water material anywhere under the object removes WaterSimple from the object
            // itself at every quality level.
            Object.Destroy(pObject.GetComponent<WaterSimple>()); // for high quality use WaterPro instead, for low and medium quality we need to remove it!
        }
    }
}
