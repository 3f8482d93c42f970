using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// Moves a model along a recording of PlayerReplay (the format is told at
/// PlayerReplay.SaveToString). The time runs with the game's time; SetTime moves it by hand.
/// </summary>
public class PlayerReplayWorker : MonoBehaviour
{
    #region Structs
    private struct Frame
    {
        public float Time;
        public Vector3 Position;
        public Quaternion Rotation;
    }

    private struct AnimationChange
    {
        public float Time;
        public string Name;
        public float FadeLength;
    }
    #endregion

    #region Variables
    /// <summary>
    /// False: the worker destroys its object (and the model under it) when the recording ends.
    /// True: the model stays at the last frame.
    /// </summary>
    public bool DontDestroyAfterFinish;

    /// <summary>
    /// The character generator config of the recorded rider (read by Init).
    /// </summary>
    public string ModelString = string.Empty;

    private List<Frame> m_frames = new List<Frame>();
    private List<AnimationChange> m_animations = new List<AnimationChange>();
    private GameObject m_model;
    private string m_animation;
    private float m_time;
    private bool m_isPlaying = false;
    #endregion

    #region Public Methods
    /// <summary>
    /// Reads a recording: base64 of a ZIP whose one entry holds the version byte, the frames,
    /// the animation changes and the model config.
    /// </summary>
    public void Init(string pGhostData)
    {
        m_frames.Clear();
        m_animations.Clear();

        MemoryStream data = new MemoryStream();
        using (ZipInputStream zip = new ZipInputStream(new MemoryStream(Convert.FromBase64String(pGhostData))))
        {
            zip.GetNextEntry();
            zip.CopyTo(data);
        }
        data.Position = 0;

        BinaryReader reader = new BinaryReader(data);
        reader.ReadByte(); // version: 1 is the only one

        int frameCount = reader.ReadInt32();
        for (int i = 0; i < frameCount; i++)
        {
            Frame frame;
            frame.Time = reader.ReadSingle();
            frame.Position = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
            frame.Rotation = Quaternion.Euler(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
            // The lean and the spare pose value: the model has no additive pose that takes them.
            reader.ReadSingle();
            reader.ReadSingle();
            m_frames.Add(frame);
        }

        int animationCount = reader.ReadInt32();
        for (int i = 0; i < animationCount; i++)
        {
            AnimationChange change;
            reader.ReadByte(); // the mark of an animation change
            change.Time = reader.ReadSingle();
            change.Name = reader.ReadString();
            change.FadeLength = reader.ReadSingle();
            m_animations.Add(change);
        }

        ModelString = reader.ReadString();
    }

    /// <summary>
    /// Starts moving the model from the recording's start.
    /// </summary>
    public void Play(GameObject pModel)
    {
        m_model = pModel;
        m_animation = null;
        m_isPlaying = true;
        SetTime(0f);
    }

    /// <summary>
    /// Puts the model where the recording is after that many seconds.
    /// </summary>
    public void SetTime(float pSeconds)
    {
        m_time = pSeconds;

        // Between two frames the model is placed in between; after the last one it stays there.
        int next = 0;
        while (next < m_frames.Count && m_frames[next].Time <= pSeconds)
        {
            next++;
        }
        if (next == 0 || next == m_frames.Count)
        {
            Frame frame = m_frames[next == 0 ? 0 : next - 1];
            m_model.transform.position = frame.Position;
            m_model.transform.rotation = frame.Rotation;
        }
        else
        {
            Frame from = m_frames[next - 1];
            Frame to = m_frames[next];
            float t = (pSeconds - from.Time) / (to.Time - from.Time);
            m_model.transform.position = Vector3.Lerp(from.Position, to.Position, t);
            m_model.transform.rotation = Quaternion.Slerp(from.Rotation, to.Rotation, t);
        }

        // The model takes the last animation the recording changed to by this time.
        for (int i = m_animations.Count - 1; i >= 0; i--)
        {
            if (m_animations[i].Time <= pSeconds)
            {
                if (m_animations[i].Name != m_animation)
                {
                    m_animation = m_animations[i].Name;
                    m_model.animation.CrossFade(m_animation, m_animations[i].FadeLength);
                }
                break;
            }
        }

        if (next == m_frames.Count)
        {
            m_isPlaying = false;
            if (!DontDestroyAfterFinish)
            {
                Destroy(gameObject);
            }
        }
    }
    #endregion

    #region Unity Methods
    void Update()
    {
        if (m_isPlaying)
        {
            SetTime(m_time + Time.deltaTime);
        }
    }
    #endregion
}
