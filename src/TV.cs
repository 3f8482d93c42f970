using UnityEngine;

/// <summary>
/// The TV of the menu scene. It plays the video of PictureVideoPlayer on its screen (the
/// renderer's material), and while a level preview popup is open it shows the level's preview
/// picture instead; the video is held meanwhile and goes on where it stopped.
/// </summary>
public class TV : MonoBehaviour
{
    private bool m_isShowingLevelPreview = false;

    public void ShowLevelPreview(string pLevelName)
    {
        m_isShowingLevelPreview = true;
        renderer.material.mainTexture = (Texture)Resources.Load(GUIConst.ResourcePaths.LEVEL_PREVIEW + pLevelName + "0");
    }

    public void HideLevelPreview()
    {
        m_isShowingLevelPreview = false;
    }

    void Update()
    {
        if (m_isShowingLevelPreview)
        {
            PictureVideoPlayer.Instance.Pause();
        }
        else
        {
            renderer.material.mainTexture = PictureVideoPlayer.Instance.GetCurrentPicture();
        }
    }
}
