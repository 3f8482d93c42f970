using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// Records the rider (the object tagged "Player") while a level runs, and plays a recording back
/// on a model through a PlayerReplayWorker. Reset starts a new recording; it is called when a
/// level starts and when it is left.
/// </summary>
public static class PlayerReplay
{
    #region Const
    private const byte VERSION = 1;
    /// <summary>
    /// Seconds of game time between two recorded frames.
    /// </summary>
    private const float FRAME_INTERVAL = 0.25f;
    /// <summary>
    /// Written before each animation change.
    /// </summary>
    private const byte ANIMATION_CHANGE_MARK = 11;
    /// <summary>
    /// The fade of a recorded animation change: the default fade length of Animation.CrossFade.
    /// </summary>
    private const float CROSSFADE_LENGTH = 0.3f;
    /// <summary>
    /// The lean a frame holds while the rider goes straight (the recordings run from 0.1 to 1.1).
    /// The rider's lean is not seen from outside, so every frame holds this one.
    /// </summary>
    private const float LEAN_STRAIGHT = 0.6f;
    #endregion

    #region Structs
    private struct Frame
    {
        public float Time;
        public Vector3 Position;
        public Vector3 Rotation;
    }

    private struct AnimationChange
    {
        public float Time;
        public string Name;
    }

    /// <summary>
    /// Lives in the level: records the rider after each frame, and moves a replay on in real
    /// time (replays are watched from popups, while the game's time is stopped).
    /// </summary>
    private class Recorder : MonoBehaviour
    {
        private float m_lastRealTime;

        void Awake()
        {
            m_lastRealTime = Time.realtimeSinceStartup;
        }

        void Update()
        {
            if (IsPlaying && !s_isPaused)
            {
                s_playTime += Time.realtimeSinceStartup - m_lastRealTime;
                s_worker.SetTime(s_playTime);
            }
            m_lastRealTime = Time.realtimeSinceStartup;
        }

        void LateUpdate()
        {
            if (IsPlaying || GUILevelBase.IsLevelFinished || GUILevelBase.IsLevelFailed)
            {
                return;
            }

            GameObject player = GameObject.FindWithTag("Player");
            if (player != null)
            {
                record(player);
            }
            s_time += Time.deltaTime;
        }
    }
    #endregion

    #region Statics
    private static List<Frame> s_frames = new List<Frame>();
    private static List<AnimationChange> s_animations = new List<AnimationChange>();
    private static float s_time = 0f;
    private static string s_animation = null;
    private static Recorder s_recorder = null;

    private static PlayerReplayWorker s_worker = null;
    private static float s_playTime = 0f;
    private static bool s_isPaused = false;
    #endregion

    #region Properties
    public static bool IsPlaying
    {
        get { return s_worker != null; }
    }

    public static bool IsPaused
    {
        get { return s_isPaused; }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Stops a replay, drops the recording and starts a new one.
    /// </summary>
    public static void Reset()
    {
        Stop();

        s_frames.Clear();
        s_animations.Clear();
        s_time = 0f;
        s_animation = null;

        if (s_recorder != null)
        {
            UnityEngine.Object.Destroy(s_recorder.gameObject);
        }
        s_recorder = new GameObject("PlayerReplay").AddComponent<Recorder>();
    }

    public static void Pause()
    {
        s_isPaused = true;
    }

    public static void Continue()
    {
        s_isPaused = false;
    }

    /// <summary>
    /// Ends the replay; the model goes with it.
    /// </summary>
    public static void Stop()
    {
        if (s_worker != null)
        {
            UnityEngine.Object.Destroy(s_worker.gameObject);
        }
        s_worker = null;
        s_isPaused = false;
    }

    /// <summary>
    /// Plays the current recording on the model.
    /// </summary>
    public static void Replay(GameObject pGhostModel)
    {
        startWorker(SaveToString());
        play(pGhostModel);
    }

    /// <summary>
    /// Plays another rider's recording on a model built from its config, followed by the camera.
    /// </summary>
    public static void ReplayGhost(string pReplayData)
    {
        PlayerReplayWorker worker = startWorker(pReplayData);
        GameObject model = UtilityPlayer.InstantiatePlayerModel(worker.ModelString, GUIMySettings.Quality);
        CameraFollow camera = Camera.main.GetComponent<CameraFollow>();
        camera.target = PlayerAnimationHelper.GetHipsBone(model);
        camera.cameraState = CameraFollow.State.ReplayCinematic;
        play(model);
    }

    /// <summary>
    /// The recording as base64 of a ZIP (one entry "x") holding: byte version, int frame count,
    /// per frame 9 floats (time, position x y z, euler angles x y z, lean, a spare pose value 0),
    /// int animation change count, per change (byte mark 11, float time, string animation,
    /// float fade length), and the rider's character generator config.
    /// </summary>
    public static string SaveToString()
    {
        MemoryStream data = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(data);
        writer.Write(VERSION);

        writer.Write(s_frames.Count);
        foreach (Frame frame in s_frames)
        {
            writer.Write(frame.Time);
            writer.Write(frame.Position.x);
            writer.Write(frame.Position.y);
            writer.Write(frame.Position.z);
            writer.Write(frame.Rotation.x);
            writer.Write(frame.Rotation.y);
            writer.Write(frame.Rotation.z);
            writer.Write(LEAN_STRAIGHT);
            writer.Write(0f);
        }

        writer.Write(s_animations.Count);
        foreach (AnimationChange change in s_animations)
        {
            writer.Write(ANIMATION_CHANGE_MARK);
            writer.Write(change.Time);
            writer.Write(change.Name);
            writer.Write(CROSSFADE_LENGTH);
        }

        writer.Write(DatabaseDeprecated.Instance.CharacterGeneratorConfigString + new PlayerInventory().EquippedItemsString);
        writer.Flush();

        MemoryStream zipped = new MemoryStream();
        using (ZipOutputStream zip = new ZipOutputStream(zipped))
        {
            // No UTF-8 name flag, as in the built-in recordings.
            zip.PutNextEntry(new ZipEntry("x") { IsUnicodeText = false });
            data.WriteTo(zip);
            zip.CloseEntry();
        }
        return Convert.ToBase64String(zipped.ToArray());
    }
    #endregion

    #region Private Methods
    private static void record(GameObject pPlayer)
    {
        if (s_frames.Count == 0 || s_time - s_frames[s_frames.Count - 1].Time >= FRAME_INTERVAL)
        {
            Frame frame;
            frame.Time = s_time;
            frame.Position = pPlayer.transform.position;
            frame.Rotation = pPlayer.transform.eulerAngles;
            s_frames.Add(frame);
        }

        // The animation the rider's model plays, one of the poses.
        Animation animation = pPlayer.GetComponentInChildren<Animation>();
        if (animation == null)
        {
            return;
        }
        foreach (EAnimationPose pose in Enum.GetValues(typeof(EAnimationPose)))
        {
            if (animation.IsPlaying(pose.ToString()))
            {
                if (pose.ToString() != s_animation)
                {
                    s_animation = pose.ToString();
                    AnimationChange change;
                    change.Time = s_time;
                    change.Name = s_animation;
                    s_animations.Add(change);
                }
                break;
            }
        }
    }

    private static PlayerReplayWorker startWorker(string pData)
    {
        Stop();
        s_worker = new GameObject("PlayerReplayWorker").AddComponent<PlayerReplayWorker>();
        // Moved on by the recorder in real time, not by its own Update.
        s_worker.enabled = false;
        s_worker.Init(pData);
        s_playTime = 0f;
        return s_worker;
    }

    private static void play(GameObject pModel)
    {
        pModel.transform.parent = s_worker.transform;
        s_worker.Play(pModel);
    }
    #endregion
}
