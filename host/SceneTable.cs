// The start's scene table: the objects that each scene of the game holds.
using UnityEngine;

public static class SceneTable
{
    public static void Register()
    {
        Engine.AddScene("_Start", delegate { MainCamera(); Gui<GUIStart>(); });
        Engine.AddScene("_LoadingScene", delegate { MainCamera(); Gui<GUIStart>(); });
        Engine.AddScene("Menu", delegate { MainCamera(); Gui<GUIMainMenu>(); });
    }

    public static GameObject MainCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        camera.AddComponent<AudioListener>();
        return camera;
    }

    private static T Gui<T>() where T : Component
    {
        return new GameObject("GUI").AddComponent<T>();
    }
}
