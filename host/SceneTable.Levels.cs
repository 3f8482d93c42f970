// The scene table's race and trick levels: the scenes that the missions and GUIConst.Levels name.
using UnityEngine;

public static partial class SceneTable
{
    /// <summary>
    /// Only Flacht passes prefab lists; the other levels pass null, which Prefabs turns into empty
    /// arrays.
    /// </summary>
    static partial void RegisterLevels()
    {
        // scene, default type, level time, start height and heading; the race starts 20 m
        // further up the same road.
        Level(GUIConst.Levels.FLACHT, GUILevelCreator.GUIType.TRICK, 60, 49.566f, 91,
            new string[] { "Missions/FlachtRampsEasy" }, new string[] { "Missions/FlachtBarricades" });
        Level(GUIConst.Levels.LAUSANNE, GUILevelCreator.GUIType.RACE, 60, 120, 0, null, null);
        Level(GUIConst.Levels.SAN_FRANCISCO, GUILevelCreator.GUIType.RACE, 120, 95, 180, null, null);
        Level(GUIConst.Levels.CITY_OF_DARKNESS, GUILevelCreator.GUIType.RACE, 90, 60, 0, null, null);
        Level(GUIConst.Levels.BIG_PARK, GUILevelCreator.GUIType.TRICK, 60, 20, 0, null, null);
        Level("Alrotia City", GUILevelCreator.GUIType.RACE, 80, 70, 90, null, null);
        Level(GUIConst.Levels.FREEBORD_CITY, GUILevelCreator.GUIType.RACE, 90, 80, 0, null, null);
        Level(GUIConst.Levels.STAIRWAY_STREET, GUILevelCreator.GUIType.RACE, 60, 45, 0, null, null);
        Level(GUIConst.Levels.MEGA_PARK, GUILevelCreator.GUIType.TRICK, 60, 15, 270, null, null);
        Level(GUIConst.Levels.PETIT_PARK, GUILevelCreator.GUIType.TRICK, 60, 30, 0, null, null);
        Level(GUIConst.Levels.CRAZY_HILLS, GUILevelCreator.GUIType.RACE, 60, 110, 0, null, null);
        Level(GUIConst.Levels.THE_LOOP, GUILevelCreator.GUIType.RACE, 60, 75, 0, null, null);
        Level(GUIConst.Levels.THE_PEAK, GUILevelCreator.GUIType.RACE, 120, 300, 0, null, null);
        Level(GUIConst.Levels.CRAZY_ROAD, GUILevelCreator.GUIType.RACE, 100, 250, 0, null, null);
        Level(GUIConst.Levels.THE_MOUNTAIN, GUILevelCreator.GUIType.RACE, 150, 400, 0, null, null);
    }

    /// <summary>
    /// The rider, named and tagged "Player", for any level scene.
    /// </summary>
    private static GameObject Rider()
    {
        GameObject rider = new GameObject("Player");
        rider.tag = "Player";
        rider.AddComponent<Rigidbody>().isKinematic = true;
        rider.AddComponent<SphereCollider>();
        rider.AddComponent<AudioSource>();
        rider.AddComponent<PlayerController>();
        return rider;
    }

    /// <summary>
    /// The delegate captures the parameters, so each scene builds with its own values when the
    /// engine loads it. It creates the camera, the rider, the skid mark manager, the GUI with its
    /// level creator, the finish, the abyss and the offroad, then the objects shared through
    /// SceneObjects.
    /// </summary>
    private static void Level(string name, GUILevelCreator.GUIType type, float levelTime, float startHeight, float startYRot,
        string[] trickPrefabs, string[] racePrefabs)
    {
        Engine.AddScene(name, delegate
        {
            MainCamera().AddComponent<CameraFollow>();
            Rider();

            GameObject skidMarks = new GameObject("SkidMarkManager");
            skidMarks.tag = "SkidMarkManager";
            skidMarks.AddComponent<SkidMarkManager>();

            // The level creator adds the level GUI to its own object; the trick GUI plays its
            // hard score sound on the child light.
            GameObject gui = new GameObject("GUI");
            GameObject light = new GameObject("Light");
            light.AddComponent<Light>();
            light.AddComponent<AudioSource>();
            light.transform.parent = gui.transform;
            GUILevelCreator creator = gui.AddComponent<GUILevelCreator>();
            creator.m_guiType = type;
            creator.m_levelTime = levelTime;
            Quaternion heading = Quaternion.Euler(0, startYRot, 0);
            Vector3 start = new Vector3(0, startHeight, 0);
            // Both the trick and the race start are set, so the level has a start position and
            // heading whichever type the creator runs.
            creator.m_isStartPosSetTrick = creator.m_isStartRotSetTrick = true;
            creator.m_startPosTrick = start;
            creator.m_startYRotTrick = startYRot;
            creator.m_isStartPosSetRace = creator.m_isStartRotSetRace = true;
            // Example: heading 0 turns forward into (0,0,1), so with height 120 the race starts at
            // (0,120,-20); heading 90 turns it into (1,0,0), giving (-20,h,0).
            creator.m_startPosRace = start - heading * Vector3.forward * 20;
            creator.m_startYRotRace = startYRot;
            creator.m_prefabsTrick = Prefabs(trickPrefabs);
            creator.m_prefabsRace = Prefabs(racePrefabs);

            // The finish line down the road, a drop beside it that kills, and grass that slows
            // and kills after a while.
            GameObject finish = new GameObject("Finish");
            finish.tag = PlayerController.FINISH_TAG;
            finish.AddComponent<Collider>().isTrigger = true;
            // The finish lies 8 m ahead for each second of level time: Lausanne's 60 s puts it 480
            // m ahead, The Mountain's 150 s 1200 m.
            finish.transform.position = start + heading * Vector3.forward * (levelTime * 8);

            GameObject abyss = new GameObject("Abyss");
            abyss.AddComponent<Collider>();
            abyss.AddComponent<DeadlySurface>();
            // The offset is turned by the heading, so the drop always sits 15 m right, 30 m down
            // and 100 m ahead in the rider's starting frame; the offroad below is likewise 10 m
            // left and 50 m ahead.
            abyss.transform.position = start + heading * new Vector3(15, -30, 100);

            GameObject offroad = new GameObject("Offroad");
            offroad.AddComponent<Collider>();
            offroad.AddComponent<DeadlySurface>().MAX_TOUCH_TIME = 1.5f;
            offroad.transform.position = start + heading * new Vector3(-10, 0, 50);

            // AccountObjects and MenuObjects match only "_Start" and "Menu", so for a level name
            // this adds nothing unless a case for that name is added.
            SceneObjects(name);
        });
    }

    private static GameObject[] Prefabs(string[] paths)
    {
        // A null list gives an empty array, never null, so the creator's prefab fields are always
        // arrays.
        GameObject[] prefabs = new GameObject[paths == null ? 0 : paths.Length];
        for (int i = 0; i < prefabs.Length; i++)
        {
            prefabs[i] = (GameObject)Resources.Load(paths[i]);
        }
        return prefabs;
    }
}
