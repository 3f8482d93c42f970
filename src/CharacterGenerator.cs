using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a character model from a config: the gender, then "category|element" pairs, all joined by
/// "|", e.g. "male|eyes|male_eyes_brown|face|male_face-1|hair|male_hair-1_brown|top|male_top-1_blue".
/// The elements a gender can wear are listed in the asset CharacterElements; an element's name is
/// its gender, then its category up to the first '-' or '_', then the variant.
/// </summary>
public class CharacterGenerator
{
    private const string ELEMENTS_ASSET = "CharacterElements";
    private const string CHARACTER_NAME = "Character";

    /// <summary>
    /// The categories of the equipped items; the other categories are the looks.
    /// </summary>
    private static readonly string[] APPAREL_CATEGORIES = { PlayerInventory.CATEGORY_TOP, PlayerInventory.CATEGORY_PANTS, PlayerInventory.CATEGORY_SHOES };

    /// <summary>
    /// The clips the menu plays on the model (idle and the equip animations); the poses of
    /// EAnimationPose are added to them.
    /// </summary>
    private static readonly string[] MENU_ANIMATIONS = { "idle1", "item_shirt", "item_pants", "item_boots" };

    private static string[] s_elementNames = null;

    private string m_gender;
    /// <summary>
    /// The categories in the order of the config, so that GetConfig gives back what was prepared.
    /// </summary>
    private List<string> m_categories = new List<string>();
    private Dictionary<string, string> m_elements = new Dictionary<string, string>();

    public static CharacterGenerator CreateWithConfig(string pConfig)
    {
        CharacterGenerator result = new CharacterGenerator();
        result.PrepareConfig(pConfig);
        return result;
    }

    public void PrepareConfig(string pConfig)
    {
        string[] parts = pConfig.Split('|');
        m_gender = parts[0];
        m_categories.Clear();
        m_elements.Clear();
        for (int i = 1; i + 1 < parts.Length; i += 2)
        {
            setElement(parts[i], parts[i + 1]);
        }
    }

    public string GetConfig()
    {
        return buildConfig(true);
    }

    public string GetConfigWithoutApparel()
    {
        return buildConfig(false);
    }

    /// <summary>
    /// Puts the given element (e.g. an item id) into a category.
    /// </summary>
    public void ChangeElement(string pCategory, string pItemId)
    {
        setElement(pCategory, pItemId);
    }

    /// <summary>
    /// Steps a category to the next or previous element of the character's gender, wrapping at
    /// the ends of the list. An element not in the list steps to the first or the last one.
    /// </summary>
    public void ChangeElement(string pCategory, bool pNext)
    {
        List<string> elements = getElements(m_gender, pCategory);
        if (elements.Count == 0)
        {
            Debug.LogError("CharacterGenerator: no elements of the category '" + pCategory + "' for '" + m_gender + "'");
            return;
        }
        string current;
        m_elements.TryGetValue(pCategory, out current);
        int index = elements.IndexOf(current);
        if (index < 0)
        {
            index = pNext ? 0 : elements.Count - 1;
        }
        else
        {
            index = (index + (pNext ? 1 : elements.Count - 1)) % elements.Count;
        }
        setElement(pCategory, elements[index]);
    }

    /// <summary>
    /// Builds a new character. Quality -1 is a ghost, 0 low, 1 medium and 2 high.
    /// </summary>
    public GameObject Generate(int pMaterialQuality)
    {
        return Generate(createModel(), pMaterialQuality);
    }

    /// <summary>
    /// Dresses an existing character in the current config; its animations keep playing.
    /// </summary>
    public GameObject Generate(GameObject pExisting, int pMaterialQuality)
    {
        // Each element is a material of the body, named after the element; the art is missing, so
        // the materials carry no texture.
        Shader shader = Shader.Find(getShaderName(pMaterialQuality));
        Material[] materials = new Material[m_categories.Count];
        for (int i = 0; i < m_categories.Count; i++)
        {
            materials[i] = new Material(shader);
            materials[i].name = m_elements[m_categories[i]];
            if (pMaterialQuality == -1)
            {
                materials[i].SetColor("_TintColor", Color.white * 0.25f);
            }
        }
        pExisting.GetComponent<SkinnedMeshRenderer>().sharedMaterials = materials;
        return pExisting;
    }

    private void setElement(string pCategory, string pElement)
    {
        if (!m_elements.ContainsKey(pCategory))
        {
            m_categories.Add(pCategory);
        }
        m_elements[pCategory] = pElement;
    }

    private string buildConfig(bool pIsWithApparel)
    {
        string config = m_gender;
        foreach (string category in m_categories)
        {
            if (pIsWithApparel || Array.IndexOf(APPAREL_CATEGORIES, category) < 0)
            {
                config += "|" + category + "|" + m_elements[category];
            }
        }
        return config;
    }

    /// <summary>
    /// The elements of a gender and category, in the order of the asset.
    /// </summary>
    private static List<string> getElements(string pGender, string pCategory)
    {
        if (s_elementNames == null)
        {
            s_elementNames = ((StringHolder)Resources.Load(ELEMENTS_ASSET)).content;
        }
        List<string> result = new List<string>();
        string prefix = pGender + "_";
        foreach (string element in s_elementNames)
        {
            if (element.StartsWith(prefix))
            {
                string rest = element.Substring(prefix.Length);
                int end = rest.IndexOfAny(new char[] { '-', '_' });
                if ((end < 0 ? rest : rest.Substring(0, end)) == pCategory)
                {
                    result.Add(element);
                }
            }
        }
        return result;
    }

    private static string getShaderName(int pMaterialQuality)
    {
        switch (pMaterialQuality)
        {
            case -1:
                return "Mobile/Particles/Additive Culled";
            case GUIMySettings.QUALITY_LOW:
                return "Unlit/Texture";
            case GUIMySettings.QUALITY_MEDIUM:
                return "Mobile/Diffuse";
            default:
                return "Diffuse";
        }
    }

    /// <summary>
    /// The placeholder model: a body box on a skinned renderer, the hips bone, and blank clips for
    /// the menu animations and every pose.
    /// </summary>
    private static GameObject createModel()
    {
        GameObject model = new GameObject(CHARACTER_NAME);

        Transform hips = new GameObject(PlayerAnimationHelper.HIPS_BONE_NAME).transform;
        hips.parent = model.transform;
        hips.localPosition = new Vector3(0f, 1f, 0f);

        SkinnedMeshRenderer body = model.AddComponent<SkinnedMeshRenderer>();
        body.sharedMesh = createBodyMesh();

        Animation animation = model.AddComponent<Animation>();
        List<string> clipNames = new List<string>(MENU_ANIMATIONS);
        foreach (EAnimationPose pose in Enum.GetValues(typeof(EAnimationPose)))
        {
            if (pose != EAnimationPose.UNDEFINED && pose != EAnimationPose.MAX)
            {
                clipNames.Add(pose.ToString());
            }
        }
        foreach (string clipName in clipNames)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = clipName;
            animation.AddClip(clip, clipName);
        }
        animation.clip = animation[MENU_ANIMATIONS[0]].clip;
        return model;
    }

    /// <summary>
    /// A box of the rider's size (0.5 x 1.8 x 0.3, standing on the origin).
    /// </summary>
    private static Mesh createBodyMesh()
    {
        Mesh mesh = new Mesh();
        mesh.name = CHARACTER_NAME;
        Vector3[] vertices = new Vector3[8];
        for (int i = 0; i < 8; i++)
        {
            vertices[i] = new Vector3((i & 1) == 0 ? -0.25f : 0.25f, (i & 2) == 0 ? 0f : 1.8f, (i & 4) == 0 ? -0.15f : 0.15f);
        }
        mesh.vertices = vertices;
        mesh.triangles = new int[]
        {
            0, 2, 1, 1, 2, 3,
            4, 5, 6, 5, 7, 6,
            0, 1, 4, 1, 5, 4,
            2, 6, 3, 3, 6, 7,
            0, 4, 2, 2, 4, 6,
            1, 3, 5, 3, 7, 5
        };
        mesh.RecalculateNormals();
        return mesh;
    }
}
