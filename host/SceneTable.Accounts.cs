// The start's scene table, accounts part: the component that starts the Facebook SDK is in the
// start scene, so that the SDK is ready when the menu shows the login window.
using UnityEngine;

public static partial class SceneTable
{
    static partial void AccountObjects(string scene)
    {
        if (scene == "_Start")
        {
            new GameObject("FacebookMyStartup").AddComponent<FacebookMyStartup>();
        }
    }
}
