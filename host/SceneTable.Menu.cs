// The menu's part of the scene table: the ads manager in the first scene (it stays over all level
// loads), and in the menu scene the TV that shows the level previews, the hidden debug overlay and
// the level creator that clears a level's overrides when the menu loads.
using UnityEngine;

public static partial class SceneTable
{
    static partial void MenuObjects(string scene)
    {
        switch (scene)
        {
            case "_Start":
                new GameObject("AdsManager").AddComponent<AdsManager>();
                break;
            case "Menu":
                // In front of the camera's TV position (MainMenuCamera.State.STATE_TV).
                GameObject tv = new GameObject("TV");
                tv.transform.position = new Vector3(1.05f, 0.7f, -1.6f);
                tv.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = "TV Screen" };
                tv.AddComponent<TV>();
                new GameObject("GUIDebug").AddComponent<GUIDebug>();
                new GameObject("GUILevelCreator").AddComponent<GUILevelCreator>();
                break;
        }
    }
}
