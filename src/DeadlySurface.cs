/*
 * Kills the player when the object tagged "Player", or any collider beneath it, touches this
 * surface, either at once or after sustained contact. Every trigger and collision enter or stay
 * event goes through collide, which starts a contact clock and notifies the player, while
 * FixedUpdate lets that clock lapse once no contact has been reported for COLLISION_REMOVE_TIME
 * seconds. kill sets IsPlayerKilled, sends messages to the player, plays a sound and can push a
 * child of the dead-player object.
 */
using UnityEngine;

/// <summary>
/// Attach this script to a surface that will kill the player
/// </summary>
public class DeadlySurface : MonoBehaviour
{
    /// <summary>
    /// Resources path of the clip that kill plays through the main camera's audio source at volume
    /// 0.2.
    /// </summary>
    public const string DEATH_SOUND_PATH = "Sound/Misc/37215__Sound_Author__Ba_da_dum";

    /// <summary>
    /// Time in seconds the player can get killed by this surface
    /// </summary>
    public float MAX_TOUCH_TIME;
    /// <summary>
    /// Grace period after the last contact event; touches separated by a shorter gap count as one
    /// continuous contact.
    /// </summary>
    public float COLLISION_REMOVE_TIME = 2.0f;
    public bool IS_DEATH_MESSAGE_SUPPRESSED;
    public bool IS_KICK_AWAY_ALROTIA;

    private GameObject m_player;
    /// <summary>
    /// Time.time of the first contact in the current streak, or -1 while no streak is running.
    /// </summary>
    private float m_collisionTime = -1;
    private float m_collisionRemoveTimer;
    private bool m_isPlayerKilled;

    public bool IsPlayerKilled { get { return m_isPlayerKilled; } }

    void Start()
    {
        m_player = GameObject.FindWithTag("Player");
    }

    void OnTriggerEnter(Collider other)
    {
        collide(other.gameObject);
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        collide(collisionInfo.gameObject);
    }

    void OnTriggerStay(Collider other)
    {
        collide(other.gameObject);
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        collide(collisionInfo.gameObject);
    }

    void FixedUpdate()
    {
        // Zero means idle; collide reloads the timer on every contact, so the streak only resets
        // after a contact-free gap, two seconds at the default.
        if (m_collisionRemoveTimer != 0)
        {
            m_collisionRemoveTimer -= Time.deltaTime;
            if (m_collisionRemoveTimer <= 0)
            {
                m_collisionTime = -1;
                m_collisionRemoveTimer = 0;
            }
        }
    }

    private void collide(GameObject pGo)
    {
        if (isPlayerColliding(pGo))
        {
            // A zero or negative limit kills on the first contact event.
            if (MAX_TOUCH_TIME <= 0)
            {
                kill();
            }
            else
            {
                m_collisionRemoveTimer = COLLISION_REMOVE_TIME;
                m_player.SendMessage("OnPlayerOffRoad");

                // Example with MAX_TOUCH_TIME 1: first contact at t=5 records 5, stay events keep
                // arriving, and the first one at t>=6 kills.
                if (m_collisionTime == -1)
                {
                    m_collisionTime = Time.time;
                }
                else if (Time.time - m_collisionTime >= MAX_TOUCH_TIME)
                {
                    kill();
                }
            }
        }            
    }

    private void kill()
    {
        m_isPlayerKilled = true;
        if (IS_DEATH_MESSAGE_SUPPRESSED)
        {
            m_player.SendMessage("SuppressDeathMessage");
        }
        m_player.SendMessage("OnPlayerCollisionDeadlySurface");
        Camera.main.audio.PlayOneShot((AudioClip)Resources.Load(DEATH_SOUND_PATH), 0.2f);
        if (IS_KICK_AWAY_ALROTIA)
        {
            // The push direction comes from the live player's controller, while the pushed body is
            // the "Alrotia" child of the object tagged "DeadPlayer".
            PlayerController pc = m_player.GetComponent<PlayerController>();
            if (pc)
            {
                GameObject deadPlayer = GameObject.FindWithTag("DeadPlayer");
                Transform alrotia = deadPlayer.transform.FindChild("Alrotia");
                alrotia.rigidbody.velocity -= pc.BordUpVector * 2.5f;
            }
            else
            {
                Debug.LogError("PlayerController not found!");
            }
        }
    }

    private bool isPlayerColliding(GameObject pGo)
    {
        // Compares roots so a hit on any child collider of the player counts; contacts during a
        // replay are ignored.
        return !PlayerReplay.IsPlaying && m_player != null && pGo.transform.root.gameObject == m_player;
    }
}
