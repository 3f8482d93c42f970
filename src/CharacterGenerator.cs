using UnityEngine;

/// <summary>
/// Builds a character model from a config of "category|element" pairs.
/// </summary>
public class CharacterGenerator
{
    private string m_config;

    public static CharacterGenerator CreateWithConfig(string pConfig)
    {
        CharacterGenerator result = new CharacterGenerator();
        result.PrepareConfig(pConfig);
        return result;
    }

    public void PrepareConfig(string pConfig)
    {
        m_config = pConfig;
    }

    public string GetConfig()
    {
        return m_config;
    }

    public string GetConfigWithoutApparel()
    {
        return m_config;
    }

    public void ChangeElement(string pCategory, string pItemId)
    {
    }

    public void ChangeElement(string pCategory, bool pNext)
    {
    }

    public GameObject Generate(int pMaterialQuality)
    {
        return Generate(new GameObject("Character"), pMaterialQuality);
    }

    public GameObject Generate(GameObject pExisting, int pMaterialQuality)
    {
        if (pExisting.GetComponent<Animation>() == null)
        {
            pExisting.AddComponent<Animation>();
        }
        return pExisting;
    }
}
