using UnityEngine;

/// <summary>
/// The TV of the menu scene that shows the level preview.
/// </summary>
public class TV : MonoBehaviour
{
    public void ShowLevelPreview(string pLevelName) { }
    public void HideLevelPreview() { }
}
