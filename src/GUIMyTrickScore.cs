/*
 * Shows the latest trick name and a score that counts up toward the real score with ticking
 * sounds. A brief scale pulse plays when a score is reported, and a praise word is chosen by the
 * size of each score jump. Setting Score picks the praise. DrawActive advances the counter once
 * per frame, animates the pulse from m_lastScoreReportTime, and animates the praise until
 * COMMENT_TIME expires it. Timing uses real time, so it runs regardless of Time.timeScale.
 */
using UnityEngine;

public class GUIMyTrickScore : GUIMyElement
{
    private const float BLINK_TIME = 0.4f;
    private const float SCORE_COUNTER_SPEED = 2500.0f;
    private const float COMMENT_TIME = 2.0f;

    /// <summary>
    /// Indexed by getScoreCommentIndex, from the smallest jump to the largest.
    /// </summary>
    private string[] m_comments = new string[] {
        "Good",
        "Great",
        "Impressive",
        "Awesome",
        "Outstanding",
        "Incredible",
        "Masterful",
        "Better than Chuck Norris",
    };
    public string m_latestTrick = null;
    /// <summary>
    /// Set from outside to start the score pulse, which plays for BLINK_TIME seconds after this
    /// time.
    /// </summary>
    public float m_lastScoreReportTime = 0;
    private int m_oldScore = 0;
    private int m_score = 0;
    private float m_lastCommentTime = 0;
    private int m_commentIndex = -1;
    private AudioSource m_soundSourceScoreHard;
    private AudioSource m_soundSource;
    private float m_lastScoreCountSoundTime = 0;

    public GUIMyTrickScore(AudioSource pSoundSourceScoreHard, AudioSource pSoundSource)
        : base(GUIConst.Rects.SCORE, string.Empty, true)
    {
        m_soundSourceScoreHard = pSoundSourceScoreHard;
        m_soundSource = pSoundSource;

        m_scoreScaleCurve = new AnimationCurve();
        m_scoreScaleCurve.AddKey(0.0f, 1.0f);
        // Score pulse: grows to 3.5 times at 0.08 s, dips to 0.85 at 0.32 s, and settles at 1 at
        // 0.4 s.
        m_scoreScaleCurve.AddKey(BLINK_TIME * 0.2f, 3.5f);
        m_scoreScaleCurve.AddKey(BLINK_TIME * 0.8f, 0.85f);
        m_scoreScaleCurve.AddKey(BLINK_TIME, 1.0f);

        m_commentScaleCurve = new AnimationCurve();
        m_commentScaleCurve.AddKey(0.0f, 0.0f);
        // Praise pops from nothing to double size at 0.25 s, eases to 1.1 at 0.6 s, and reaches 1
        // at 2 s.
        m_commentScaleCurve.AddKey(COMMENT_TIME * 0.125f, 2.0f);
        m_commentScaleCurve.AddKey(COMMENT_TIME * 0.3f, 1.1f);
        m_commentScaleCurve.AddKey(COMMENT_TIME * 1.0f, 1.0f);
    }

    public int Score
    {
        get
        {
            return m_score;
        }
        set
        {
            m_oldScore = m_score;
            m_score = value;

            if (m_oldScore != m_score)
            {
                int commentIndex = getScoreCommentIndex();

                if (commentIndex != -1)
                {
                    // Only better praise replaces praise still showing; a smaller jump during the
                    // display is ignored. After expiry the index is -1, so any praise shows.
                    if (m_commentIndex < commentIndex)
                    {
                        m_commentIndex = commentIndex;
                        m_lastCommentTime = Time.realtimeSinceStartup;
                    }
                }
            }
        }
    }

    public override void DrawActive(GUIBase parent)
    {
        updateScore();

        GUI.Label(GUIConst.Rects.TRICK_NAME, m_latestTrick != null ? m_latestTrick : "DROP IN!", "TrickName");

        Matrix4x4 defMatrix = GUI.matrix;
        if (m_lastScoreReportTime + BLINK_TIME > Time.realtimeSinceStartup)
        {
            float scaleFactor = m_scoreScaleCurve.Evaluate(Time.realtimeSinceStartup - m_lastScoreReportTime);

            Matrix4x4 posMatrix = Matrix4x4.TRS(
                new Vector3(GUIConst.Rects.SCORE.center.x, GUIConst.Rects.SCORE.yMax, 0.0f),
                Quaternion.identity,
                Vector3.one);
            // Translate, scale, translate back: this scales about the bottom centre of the score
            // rect.
            Matrix4x4 scaleMatrix = posMatrix * Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one * scaleFactor) * posMatrix.inverse;
            GUI.matrix *= scaleMatrix;
        }
        // Yellow while the displayed count lags the real score, green once it has caught up.
        GUI.Label(GUIConst.Rects.SCORE, "SCORE: " + m_showScore, m_showScore != m_score ? "TrickScore32Yellow" : "TrickScore32Green");

        if (m_commentIndex != -1)
        {
            if (Time.realtimeSinceStartup - m_lastCommentTime < COMMENT_TIME)
            {
                // Moving the start time back makes weaker praise age faster: index 0 runs about
                // 1.7 times normal speed, while index 7 runs at normal speed.
                m_lastCommentTime -= Time.deltaTime * (7 - m_commentIndex) * 0.1f;
                
                // Bigger praise is drawn bigger: (index + 10) / 17 gives about 0.59 for index 0
                // and 1 for index 7.
                float scaleFactor = m_commentScaleCurve.Evaluate(Time.realtimeSinceStartup - m_lastCommentTime) * (m_commentIndex + 10) / 17.0f;

                Matrix4x4 posMatrix = Matrix4x4.TRS(
                    new Vector3(GUIConst.MF_POPUP_SMALL_RECT.center.x, GUIConst.MF_POPUP_SMALL_RECT.center.y, 0.0f),
                    Quaternion.identity,
                    Vector3.one);
                Matrix4x4 scaleMatrix = posMatrix * Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one * scaleFactor) * posMatrix.inverse;
                // Assigned from the saved matrix rather than multiplied onto the current one, so
                // the score pulse does not also scale the praise.
                GUI.matrix = defMatrix * scaleMatrix;

                GUI.Label(GUIConst.MF_POPUP_SMALL_RECT, m_comments[m_commentIndex], "TrickScore32Green");
            }
            else
            {
                m_commentIndex = -1;
            }
        }

        // Restores the matrix so later GUI drawing is unscaled.
        GUI.matrix = defMatrix;
    }

    private int m_showScore = 0;
    private float m_lastRealTime = 0;
    private float m_realDeltaTime = 0;
    private int m_updateOnceFrameCount = 0;
    private AnimationCurve m_scoreScaleCurve;
    private AnimationCurve m_commentScaleCurve;

    private void updateScore()
    {
        // OnGUI runs once per event, often several times per frame; this guard advances the
        // counter only once per frame.
        if (m_updateOnceFrameCount == Time.frameCount)
        {
            return;
        }
        m_updateOnceFrameCount = Time.frameCount;

        m_realDeltaTime = Time.realtimeSinceStartup - m_lastRealTime;
        // Clamped to Time.maximumDeltaTime, so a long pause does not make the counter jump.
        m_realDeltaTime = Mathf.Min(m_realDeltaTime, Time.maximumDeltaTime);
        m_lastRealTime = Time.realtimeSinceStartup;

        // The counter climbs 2500 points per second, about 41 per frame at 60 fps. When one step
        // would reach or pass the target it snaps to it, which also covers a score that went down.
        if (m_showScore + (int)(SCORE_COUNTER_SPEED * m_realDeltaTime) >= m_score)
        {
            m_showScore = m_score;
            if (m_soundSourceScoreHard.isPlaying)
            {
                if (m_soundSourceScoreHard.volume == 0)
                {
                    m_soundSourceScoreHard.Stop();
                }
                else
                {
                    // The longer ago the last tick sound played, the quieter this source gets: it
                    // starts from 0.4, loses 0.15 per second, and is stopped once its volume reads
                    // 0.
                    m_soundSourceScoreHard.volume = 0.4f + (m_lastScoreCountSoundTime - Time.realtimeSinceStartup) * 0.15f;
                }
            }
        }
        else
        {
            m_showScore += (int)(SCORE_COUNTER_SPEED * m_realDeltaTime);
            // Tick sounds are spaced at least 0.04 seconds apart.
            if (m_lastScoreCountSoundTime + .04f < Time.realtimeSinceStartup)
            {
                m_soundSource.PlayOneShot(GUIConst.Sounds.SCORE, .085f);
                m_lastScoreCountSoundTime = Time.realtimeSinceStartup;
            }

            // When more than one second of counting remains, the score-hard sound starts at volume
            // 0.25 unless it is already playing.
            if (m_showScore + SCORE_COUNTER_SPEED < m_score && !m_soundSourceScoreHard.isPlaying)
            {
                m_soundSourceScoreHard.clip = GUIConst.Sounds.SCORE_HARD;
                m_soundSourceScoreHard.Play();
                m_soundSourceScoreHard.volume = .25f;
            }
        }
    }

    private int getScoreCommentIndex()
    {
        // Example: a jump from 2000 to 6500 is 4500, which is under 5500 and gives index 2,
        // "Impressive". Jumps under 1000 give no praise.
        int diff = m_score - m_oldScore;
        if (diff < 1000)
        {
            return -1;
        }
        else if (diff < 2000)
        {
            return 0;
        }
        else if (diff < 3500)
        {
            return 1;
        }
        else if (diff < 5500)
        {
            return 2;
        }
        else if (diff < 8000)
        {
            return 3;
        }
        else if (diff < 11000)
        {
            return 4;
        }
        else if (diff < 14500)
        {
            return 5;
        }
        else if (diff < 18000)
        {
            return 6;
        }
        else
        {
            return 7;
        }
    }
}
