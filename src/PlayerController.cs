using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rider. It rides downhill on the input device of PlayerInput with the speed, jump and spin
/// of PlayerSkills plus the boosts of the equipped items, moves itself (kinematic: speed along its
/// heading, gravity down to its ground height), scores its tricks in trick levels, dies on deadly
/// surfaces and ends the level at the finish trigger.
/// </summary>
public class PlayerController : MonoBehaviour
{
    #region Const
    public const string FINISH_TAG = "Finish";
    private const string DEAD_PLAYER_TAG = "DeadPlayer";

    private const float GRAVITY = 9.81f;
    // Ground speed: the slope pulls with ACCELERATION up to MAX_SPEED, each plus its share of the
    // speed skill; pushing forward doubles the pull, pulling back brakes.
    private const float MAX_SPEED = 12.0f;
    private const float MAX_SPEED_PER_SKILL = 8.0f;
    private const float ACCELERATION = 2.0f;
    private const float ACCELERATION_PER_SKILL = 2.0f;
    private const float BRAKE = 6.0f;
    private const float OFF_ROAD_TIME = 0.5f;
    private const float OFF_ROAD_DRAG = 8.0f;
    // Steering on the ground, in degrees per second.
    private const float TURN_SPEED = 60.0f;
    private const float TURN_SPEED_PER_SKILL = 60.0f;
    // Jumps: take-off speed upwards in m/s.
    private const float JUMP_SPEED = 5.0f;
    private const float JUMP_SPEED_PER_SKILL = 4.0f;
    // Spins: steering in the air or in a slide speeds the spin up (a single press of 0.02 s gives
    // 180 deg/s), and the spin keeps its speed until the landing or the slide's end.
    private const float SPIN_ACCELERATION = 9000.0f;
    private const float AIR_SPIN_SPEED = 540.0f;
    private const float AIR_SPIN_SPEED_PER_SKILL = 540.0f;
    private const float SLIDE_SPIN_SPEED = 360.0f;
    private const float SLIDE_SPIN_SPEED_PER_SKILL = 360.0f;
    // Slides: the board turns across and drags; the slide lasts SLIDE_TIME after the last press.
    private const float SLIDE_TIME = 1.0f;
    private const float SLIDE_DRAG = 3.0f;
    private const float MIN_SLIDE_SPEED = 2.0f;
    private const float DEAD_BODY_DRAG = 6.0f;
    private const float LEVEL_END_BRAKE = 4.0f;
    #endregion

    #region Statics
    /// <summary>
    /// The message of the game-over popup when the rider dies (none while it is null). The menu
    /// clears it.
    /// </summary>
    public static string GameOverMessage = null;
    #endregion

    #region Variables
    private PlayerState m_state = PlayerState.Locked;
    private PlayerGrabState m_grabState = PlayerGrabState.NO_GRAB;
    private PlayerBalanceState m_balanceState = PlayerBalanceState.Center;
    private EAnimationPose m_pose = EAnimationPose.UNDEFINED;

    private GameObject m_model;
    private Rigidbody m_body;
    private SkidMarkManager m_skidMarks;
    private float m_groundHeight;
    /// <summary>
    /// The direction of travel (degrees about the up axis); the rider's own rotation adds the
    /// spin in the air or the board's turn across in a slide.
    /// </summary>
    private float m_heading;

    private float m_maxSpeed;
    private float m_acceleration;
    private float m_turnSpeed;
    private float m_jumpSpeed;
    private float m_maxAirSpinSpeed;
    private float m_maxSlideSpinSpeed;

    private float m_speed;
    private float m_verticalSpeed;
    private float m_airSpinSpeed;
    private float m_airSpinAngle;
    private float m_slideTimer;
    private float m_slideSpinSpeed;
    private float m_slideAngle;
    private float m_slideDistance;
    private float m_offRoadTimer;
    private int m_lastSkidMarkIndex = -1;

    private bool m_wasJump;
    private bool m_wasSlide;
    private bool m_wasGrab;
    private bool m_isDeathMessageSuppressed;

    private int m_score;
    private IPlayerScoreTrick[] m_tricks;
    private List<IPlayerScoreTrick> m_doneTricks = new List<IPlayerScoreTrick>();
    #endregion

    #region Properties
    public PlayerState State
    {
        get { return m_state; }
    }

    public PlayerGrabState GrabState
    {
        get { return m_grabState; }
    }

    /// <summary>
    /// Degrees spun in the air since the last take-off, signed (left is negative).
    /// </summary>
    public float AirSpinAngle
    {
        get { return m_airSpinAngle; }
    }

    public bool IsSliding
    {
        get { return m_slideTimer > 0; }
    }

    /// <summary>
    /// Degrees the board turned during the current (or last) slide, signed.
    /// </summary>
    public float SlideAngle
    {
        get { return m_slideAngle; }
    }

    /// <summary>
    /// Metres slid during the current (or last) slide.
    /// </summary>
    public float SlideDistance
    {
        get { return m_slideDistance; }
    }

    private Vector3 velocity
    {
        get { return Quaternion.Euler(0, m_heading, 0) * Vector3.forward * m_speed + Vector3.up * m_verticalSpeed; }
    }

    public Vector3 BordUpVector
    {
        get { return transform.up; }
    }
    #endregion

    #region Unity Methods
    void Start()
    {
        PlayerSkills skills = new PlayerSkills();
        PlayerInventory inventory = new PlayerInventory();
        float speed = skills.Speed + inventory.GetBoost(BoostType.SPEED);
        m_maxSpeed = MAX_SPEED + MAX_SPEED_PER_SKILL * speed;
        m_acceleration = ACCELERATION + ACCELERATION_PER_SKILL * speed;
        float groundSpin = skills.GroundRotSpeed + inventory.GetBoost(BoostType.GROUND_SPIN__GRIP);
        m_turnSpeed = TURN_SPEED + TURN_SPEED_PER_SKILL * groundSpin;
        m_maxSlideSpinSpeed = SLIDE_SPIN_SPEED + SLIDE_SPIN_SPEED_PER_SKILL * groundSpin;
        m_jumpSpeed = JUMP_SPEED + JUMP_SPEED_PER_SKILL * (skills.JumpPower + inventory.GetBoost(BoostType.JUMP_POWER));
        m_maxAirSpinSpeed = AIR_SPIN_SPEED + AIR_SPIN_SPEED_PER_SKILL * (skills.AirRotSpeed + inventory.GetBoost(BoostType.AIR_SPIN));

        m_model = UtilityPlayer.InstantiatePlayerModel(
            DatabaseDeprecated.Instance.CharacterGeneratorConfigString + inventory.EquippedItemsString, GUIMySettings.Quality);
        UtilityGameObject.ChangeParent(m_model.transform, transform);

        m_body = rigidbody;

        // The start pose is set by the level creator and the mission before Start.
        m_groundHeight = transform.position.y;
        m_heading = transform.eulerAngles.y;

        if (GameObject.FindWithTag("SkidMarkManager") != null)
        {
            m_skidMarks = SkidMarkManager.Instance;
        }
        if (CameraFollow.Instance != null)
        {
            CameraFollow.Instance.target = transform;
            CameraFollow.Instance.cameraState = CameraFollow.State.Follow;
        }

        m_tricks = new IPlayerScoreTrick[]
        {
            new PlayerScoreTrickAirSpin(this),
            new PlayerScoreTrickJump(this),
            new PlayerScoreTrickSlide(this)
        };
        GUILevelBase.s_onLevelEnd += OnLevelEnd;

        if (GUILevelBase.IsTrickDetectedLevel)
        {
            GUITrickLevel.ReportStyle(getStyleMultiplicator());
        }
    }

    void Update()
    {
        // While a replay runs it moves the models; the rider waits.
        if (PlayerReplay.IsPlaying)
        {
            return;
        }

        float deltaTime = Time.deltaTime;
        PlayerInputDevice input = PlayerInput.Device;
        float axisX = input != null ? Mathf.Clamp(input.AxisX, -1, 1) : 0;
        float axisY = input != null ? Mathf.Clamp(input.AxisY, -1, 1) : 0;
        bool isJump = input != null && input.IsJump;
        bool isSlide = input != null && input.IsSlide;
        bool isGrab = input != null && input.IsGrab;
        bool jumpPressed = isJump && !m_wasJump;
        bool slidePressed = isSlide && !m_wasSlide;
        bool grabPressed = isGrab && !m_wasGrab;
        m_wasJump = isJump;
        m_wasSlide = isSlide;
        m_wasGrab = isGrab;

        if (m_offRoadTimer > 0)
        {
            m_offRoadTimer -= deltaTime;
        }

        switch (m_state)
        {
            case PlayerState.Locked:
                // Drops in once the level runs (no popup pauses it) and has not failed.
                if (Time.timeScale >= 1 && !GUILevelBase.IsLevelFailed && !GUILevelBase.IsLevelFinished)
                {
                    m_state = PlayerState.Ground;
                }
                break;
            case PlayerState.Ground:
                updateGround(deltaTime, axisX, axisY, isSlide, slidePressed);
                if (jumpPressed)
                {
                    takeOff();
                }
                break;
            case PlayerState.TakeOff:
                m_verticalSpeed = m_jumpSpeed;
                m_state = PlayerState.Air;
                setPose(EAnimationPose.AIR);
                break;
            case PlayerState.Air:
                updateAir(deltaTime, axisX, grabPressed);
                break;
            case PlayerState.Dead:
                updateDeadBody(deltaTime);
                break;
            case PlayerState.LevelEnd:
                m_speed = Mathf.Max(0, m_speed - LEVEL_END_BRAKE * deltaTime);
                m_slideTimer = 0;
                updateAir(deltaTime, 0, false);
                break;
        }

        transform.position += Quaternion.Euler(0, m_heading, 0) * Vector3.forward * (m_speed * deltaTime);
        m_body.velocity = velocity;

        updateTricks();
    }

    void OnTriggerEnter(Collider pOther)
    {
        if (pOther.tag == FINISH_TAG && isRiding && !GUILevelBase.IsLevelFinished && !GUILevelBase.IsLevelFailed)
        {
            GUILevelBase.EndLevel();
        }
    }
    #endregion

    #region Messages
    /// <summary>
    /// Sent by a DeadlySurface that kills only after a while: riding off the road drags.
    /// </summary>
    void OnPlayerOffRoad()
    {
        m_offRoadTimer = OFF_ROAD_TIME;
    }

    /// <summary>
    /// Sent by a DeadlySurface right before the kill when its death must not fail the level (mini
    /// games end by the death).
    /// </summary>
    void SuppressDeathMessage()
    {
        m_isDeathMessageSuppressed = true;
    }

    void OnPlayerCollisionDeadlySurface()
    {
        die();
    }

    /// <summary>
    /// Sent upwards by the body parts on a hard hit: a living rider crashes.
    /// </summary>
    void OnPlayerHitHard()
    {
        die();
    }

    /// <summary>
    /// Sent upwards by the body parts on a lighter hit; the hit takes speed by its strength.
    /// </summary>
    void OnPlayerHitMessage(float pStrength)
    {
        if (isRiding)
        {
            m_speed *= 1 - Mathf.Clamp01(pStrength * 0.5f);
        }
    }

    private void OnLevelEnd()
    {
        if (m_state != PlayerState.Dead)
        {
            m_state = PlayerState.LevelEnd;
        }
        if (m_tricks != null)
        {
            foreach (IPlayerScoreTrick trick in m_tricks)
            {
                trick.EndLevel();
            }
        }
    }
    #endregion

    #region Tricks
    /// <summary>
    /// Called by a trick in its OnUpdate when it is done; the tricks done in one frame are
    /// reported as one.
    /// </summary>
    public void OnTrickDone(IPlayerScoreTrick pTrick)
    {
        m_doneTricks.Add(pTrick);
    }

    private void updateTricks()
    {
        if (m_tricks == null || !GUILevelBase.IsTrickDetectedLevel)
        {
            return;
        }

        foreach (IPlayerScoreTrick trick in m_tricks)
        {
            trick.OnUpdate();
        }

        if (m_doneTricks.Count > 0)
        {
            string name = string.Empty;
            foreach (IPlayerScoreTrick trick in m_doneTricks)
            {
                m_score += trick.Score;
                name += (name.Length > 0 ? trick.Connective : string.Empty) + trick.Name;
            }
            m_doneTricks.Clear();

            GUITrickLevel.ReportScore(m_score, name);
            GUITrickLevel.ReportStyle(getStyleMultiplicator());
        }
    }

    /// <summary>
    /// The style bars of the profile (0 to 1 each) averaged: the share of the score paid again as
    /// style XP.
    /// </summary>
    private static float getStyleMultiplicator()
    {
        DatabaseDeprecated db = DatabaseDeprecated.Instance;
        return (db.GetFloat(DatabaseDeprecated.Variable.JUMP_STYLE, 0f) +
            db.GetFloat(DatabaseDeprecated.Variable.AIR_STYLE, 0f) +
            db.GetFloat(DatabaseDeprecated.Variable.GROUND_STYLE, 0f) +
            db.GetFloat(DatabaseDeprecated.Variable.SPEED_STYLE, 0f) +
            db.GetFloat(DatabaseDeprecated.Variable.RAIL_STYLE, 0f) +
            db.GetFloat(DatabaseDeprecated.Variable.WALLRIDE_STYLE, 0f)) / 6.0f;
    }
    #endregion

    #region Movement
    private bool isRiding
    {
        get { return m_state != PlayerState.Dead && m_state != PlayerState.LevelEnd; }
    }

    private void updateGround(float pDeltaTime, float pAxisX, float pAxisY, bool pIsSlide, bool pSlidePressed)
    {
        // Steering turns the heading; while sliding it spins the board instead.
        if (IsSliding)
        {
            m_slideSpinSpeed = Mathf.Clamp(m_slideSpinSpeed + pAxisX * SPIN_ACCELERATION * pDeltaTime, -m_maxSlideSpinSpeed, m_maxSlideSpinSpeed);
            m_slideAngle += m_slideSpinSpeed * pDeltaTime;
            m_slideDistance += m_speed * pDeltaTime;
            m_slideTimer = pIsSlide ? SLIDE_TIME : m_slideTimer - pDeltaTime;
            m_speed = Mathf.Max(0, m_speed - SLIDE_DRAG * pDeltaTime);
            if (m_speed < MIN_SLIDE_SPEED)
            {
                m_slideTimer = 0;
            }
            if (m_skidMarks != null)
            {
                m_lastSkidMarkIndex = m_skidMarks.AddSkidMark(transform.position, Vector3.up, m_speed / m_maxSpeed, m_lastSkidMarkIndex);
            }
        }
        else
        {
            m_lastSkidMarkIndex = -1;
            m_heading += pAxisX * m_turnSpeed * pDeltaTime;
            float acceleration = pAxisY >= 0 ? m_acceleration * (1 + pAxisY) : BRAKE * pAxisY;
            m_speed = Mathf.Clamp(m_speed + acceleration * pDeltaTime, 0, m_maxSpeed);
            if (pSlidePressed && m_speed >= MIN_SLIDE_SPEED)
            {
                m_slideTimer = SLIDE_TIME;
                m_slideSpinSpeed = 0;
                m_slideAngle = 0;
                m_slideDistance = 0;
            }
        }
        if (m_offRoadTimer > 0)
        {
            m_speed = Mathf.Max(0, m_speed - OFF_ROAD_DRAG * pDeltaTime);
        }

        float absAxisX = Mathf.Abs(pAxisX);
        m_balanceState = IsSliding || absAxisX >= 0.9f ? PlayerBalanceState.OnEdge :
            (absAxisX >= 0.1f ? PlayerBalanceState.Normal : PlayerBalanceState.Center);

        // The board turns across while sliding (a quarter turn plus the slide spin).
        transform.rotation = Quaternion.Euler(0, m_heading + (IsSliding ? 90 + m_slideAngle : 0), 0);
        setPose(m_balanceState == PlayerBalanceState.OnEdge ? EAnimationPose.UNSAFE :
            (pAxisY > 0 ? EAnimationPose.BOMB : EAnimationPose.RIDE));
    }

    private void takeOff()
    {
        m_state = PlayerState.TakeOff;
        m_slideTimer = 0;
        m_airSpinSpeed = 0;
        m_airSpinAngle = 0;
        transform.rotation = Quaternion.Euler(0, m_heading, 0);
        setPose(EAnimationPose.JUMP_NORMAL);
    }

    // Gravity down to the ground height; steering spins, grab latches a random grab until landing.
    private void updateAir(float pDeltaTime, float pAxisX, bool pGrabPressed)
    {
        if (m_state == PlayerState.Air)
        {
            m_airSpinSpeed = Mathf.Clamp(m_airSpinSpeed + pAxisX * SPIN_ACCELERATION * pDeltaTime, -m_maxAirSpinSpeed, m_maxAirSpinSpeed);
            m_airSpinAngle += m_airSpinSpeed * pDeltaTime;
            transform.rotation = Quaternion.Euler(0, m_heading + m_airSpinAngle, 0);
            if (pGrabPressed && m_grabState == PlayerGrabState.NO_GRAB)
            {
                m_grabState = PlayerGrabState.RANDOM_GRAB;
                setPose((EAnimationPose)Random.Range((int)EAnimationPose.NOSE_GRAB, (int)EAnimationPose.MELON_GRAB + 1));
            }
        }

        Vector3 position = transform.position;
        if (position.y > m_groundHeight || m_verticalSpeed > 0)
        {
            m_verticalSpeed -= GRAVITY * pDeltaTime;
            position.y += m_verticalSpeed * pDeltaTime;
            if (position.y <= m_groundHeight)
            {
                position.y = m_groundHeight;
                m_verticalSpeed = 0;
                if (m_state == PlayerState.Air)
                {
                    land();
                }
            }
            transform.position = position;
        }
    }

    private void land()
    {
        m_state = PlayerState.Ground;
        m_airSpinSpeed = 0;
        m_grabState = PlayerGrabState.NO_GRAB;
        transform.rotation = Quaternion.Euler(0, m_heading, 0);
        setPose(EAnimationPose.LAND);
    }

    // The dead body slides on, drags to rest and falls to the ground.
    private void updateDeadBody(float pDeltaTime)
    {
        m_speed = Mathf.Max(0, m_speed - DEAD_BODY_DRAG * pDeltaTime);
        updateAir(pDeltaTime, 0, false);
    }

    private void die()
    {
        if (m_state == PlayerState.Dead)
        {
            return;
        }
        bool wasLevelEnded = m_state == PlayerState.LevelEnd;
        m_state = PlayerState.Dead;
        m_slideTimer = 0;
        m_grabState = PlayerGrabState.NO_GRAB;

        // The rider's own body goes; the hips carry the dead body's rigidbody from now on.
        gameObject.tag = DEAD_PLAYER_TAG;
        Destroy(m_body);
        m_body = PlayerAnimationHelper.GetHipsBone(m_model).gameObject.AddComponent<Rigidbody>();
        m_body.isKinematic = true;
        m_body.velocity = velocity;
        m_model.animation.Stop();

        if (!m_isDeathMessageSuppressed && !wasLevelEnded && !GUILevelBase.IsLevelFinished)
        {
            GUILevelBase.SetLevelFailed(GameOverMessage);
        }
    }

    private void setPose(EAnimationPose pPose)
    {
        if (m_pose != pPose)
        {
            m_pose = pPose;
            m_model.animation.CrossFade(pPose.ToString());
        }
    }
    #endregion
}
