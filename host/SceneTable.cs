// The start's scene table: the objects that each scene of the game holds.
using UnityEngine;

public static partial class SceneTable
{
    /// <summary>
    /// Program calls this before Engine.Start, so "_Start" is already registered when it is loaded;
    /// the levels and mini games are added through the partial methods.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("_Start", delegate { MainCamera(); Gui<GUIStart>(); SceneObjects("_Start"); });
        Engine.AddScene("_LoadingScene", delegate { MainCamera(); Gui<GUIStart>(); SceneObjects("_LoadingScene"); });
        Engine.AddScene("Menu", delegate { MainCamera(); Gui<GUIMainMenu>(); SceneObjects("Menu"); });
        RegisterLevels();
        RegisterMiniGames();
    }

    private static void SceneObjects(string scene)
    {
        // In "_Start" this order makes FacebookMyStartup before AdsManager.
        AccountObjects(scene);
        MenuObjects(scene);
    }

    static partial void AccountObjects(string scene);
    static partial void MenuObjects(string scene);
    static partial void RegisterLevels();
    static partial void RegisterMiniGames();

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
        // Each call makes a new object, so every scene gets its own object named "GUI".
        return new GameObject("GUI").AddComponent<T>();
    }
}
