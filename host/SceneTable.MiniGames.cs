// The scene table's mini games: bowling, darts, high jump and long jump, the scenes that the
// missions and GUIConst.Levels name. In each the rider starts at the origin heading along z, and
// a deadly surface whose death fails nothing ends its run.
using System.Reflection;
using UnityEngine;

public static partial class SceneTable
{
    static partial void RegisterMiniGames()
    {
        Engine.AddScene(GUIConst.Levels.MINI_GAME_BOWLING, delegate
        {
            MiniGame<GUIBowlingLevel>();

            // Crossing the throw line is the throw: the rider's body slides on into the pins.
            MiniGameSurface("ThrowLine", new Vector3(0, 0, 40)).collider.isTrigger = true;

            // Ten pins in a triangle, 3 m apart, the head pin first.
            int pin = 0;
            for (int row = 0; row < 4; row++)
            {
                for (int i = 0; i <= row; i++)
                {
                    GameObject bowlingPin = new GameObject("Pin" + (++pin));
                    bowlingPin.AddComponent<Collider>();
                    bowlingPin.AddComponent<Rigidbody>();
                    bowlingPin.AddComponent<BowlingPin>();
                    bowlingPin.AddComponent<TippingPin>();
                    bowlingPin.transform.position = new Vector3((i - row * 0.5f) * 3, 0, 70 + row * 2.6f);
                }
            }

            SceneObjects(GUIConst.Levels.MINI_GAME_BOWLING);
        });

        Engine.AddScene(GUIConst.Levels.MINI_GAME_DARTS, delegate
        {
            GUIDartsLevel gui = MiniGame<GUIDartsLevel>();

            // A regulation board 50 times its size, its centre 1 m over the road and facing the
            // rider; the rider sticks in it.
            GameObject board = MiniGameSurface("Dartboard", new Vector3(0, 1, 60));
            board.transform.localScale = Vector3.one * 50;
            SetInspectorField(gui, "LevelDartboard", board.AddComponent<Dartboard>());

            SceneObjects(GUIConst.Levels.MINI_GAME_DARTS);
        });

        Engine.AddScene(GUIConst.Levels.MINI_GAME_HIGH_JUMP, delegate
        {
            MiniGame<GUIHighJumpLevel>();

            // A height bar each metre from 10 m to 40 m, each with its plank lying on it.
            for (int height = 10; height <= 40; height++)
            {
                GameObject bar = new GameObject("Bar" + height);
                bar.transform.position = new Vector3(0, height, 50);
                GameObject plank = MiniGameSurface("Plank" + height, Vector3.zero);
                plank.AddComponent<Rigidbody>();
                plank.AddComponent<LoosePlank>();
                plank.transform.parent = bar.transform;
                plank.transform.localPosition = Vector3.zero;
            }

            SceneObjects(GUIConst.Levels.MINI_GAME_HIGH_JUMP);
        });

        Engine.AddScene(GUIConst.Levels.MINI_GAME_LONG_JUMP, delegate
        {
            GUILongJumpLevel gui = MiniGame<GUILongJumpLevel>();

            // The take-off edge the distance is measured from, and the sand beyond it.
            GameObject zeroPoint = new GameObject("ZeroPoint");
            zeroPoint.transform.position = new Vector3(0, 0, 40);
            SetInspectorField(gui, "m_zeroPoint", zeroPoint);
            MiniGameSurface("Sandpit", new Vector3(0, 0, 80));

            SceneObjects(GUIConst.Levels.MINI_GAME_LONG_JUMP);
        });
    }

    // The camera following the rider, the rider and the level's GUI (with the audio source of
    // its sound buttons).
    private static T MiniGame<T>() where T : GUILevelBase
    {
        MainCamera().AddComponent<CameraFollow>();
        Rider();
        T gui = Gui<T>();
        gui.gameObject.AddComponent<AudioSource>();
        return gui;
    }

    // A surface that kills the rider without failing the level.
    private static GameObject MiniGameSurface(string name, Vector3 position)
    {
        GameObject surface = new GameObject(name);
        surface.transform.position = position;
        surface.AddComponent<Collider>();
        surface.AddComponent<DeadlySurface>().IS_DEATH_MESSAGE_SUPPRESSED = true;
        return surface;
    }

    // What the scene file sets in the inspector: a serialized private field of a component.
    private static void SetInspectorField(Component component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    /// <summary>
    /// The engine's part for a plank lying loose on its height bar, as the engine stand-in
    /// simulates no physics: whatever hits the plank knocks it off the bar, a metre away from the
    /// hit.
    /// </summary>
    private class LoosePlank : MonoBehaviour
    {
        void OnCollisionEnter(Collision pCollision)
        {
            transform.position += pCollision.contacts[0].normal;
        }
    }

    /// <summary>
    /// The engine's part for a standing bowling pin, as the engine stand-in simulates no physics:
    /// whatever hits it (the rider's body, another pin) knocks it flat, its top pointing away from
    /// the hit.
    /// </summary>
    private class TippingPin : MonoBehaviour
    {
        void OnCollisionEnter(Collision pCollision)
        {
            if (GetComponent<BowlingPin>().IsDown)
            {
                return;
            }
            Vector3 away = transform.position - pCollision.transform.position;
            away.y = 0;
            if (away.sqrMagnitude < 0.0001f)
            {
                away = Vector3.forward;
            }
            transform.rotation = Quaternion.FromToRotation(transform.up, away.normalized) * transform.rotation;
        }
    }
}
