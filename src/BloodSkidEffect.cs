/*
 * Leaves blood splats and a particle burst when this rigidbody hits anything outside its own
 * hierarchy. Update stores the velocity each frame, so the collision callbacks can measure how
 * much the impact changed it. CheckCollision averages the contact points and normals and, when
 * gore is on and the contact has moved far enough, places a splat through drawSkid. On a hard
 * impact it grades the hit, sends messages upward and scales an explosion emitter by the impact
 * strength.
 */
using UnityEngine;
 
 
public class BloodSkidEffect : MonoBehaviour
{
    /// <summary>
    /// Minimum seconds between splats; together with MIN_SKID_DIST it limits how often
    /// OnCollisionStay can add splats.
    /// </summary>
    private const float REFRESH_TIME = 0.025f;
    private const float MIN_SKID_DIST = 0.125f;
    /// <summary>
    /// Below this speed the splat size falls off linearly; at speed 30 the largest random scale is
    /// 0.75*30/60 = 0.375.
    /// </summary>
    private const float MAX_SKID_SCALE_V = 60.0f;
    /// <summary>
    /// Floor on each normalised velocity axis in splat space, so a splat is never squashed below
    /// 0.3 of its size along x or z.
    /// </summary>
    private const float MIN_SKID_SCALE_V = 0.3f;
    private const float MAX_SKID_SCALE = 0.75f;
    private const float MIN_EXPLOSION_V = 5.0f;
    /// <summary>
    /// A splat is parented only when every ratio between two axes of the hit object's lossy scale
    /// lies strictly between 1/3 and 3.
    /// </summary>
    private const float MAX_PARENT_SCALE_DIFF = 3.0f;
    private const float MAX_PARENT_SCALE_DIFF_INV = 1.0f/MAX_PARENT_SCALE_DIFF;
 
    private Vector3 m_lastSkidPos = Vector3.zero;
    private Vector3 m_lastV = Vector3.zero;
    private GameObject m_root;
    private float m_lastSkidTime;
    /// <summary>
    /// Read once in Awake, so a later change to the setting has no effect on this object.
    /// </summary>
    private bool m_isGoreEnabled = true;
    /// <summary>
    /// When false, drawSkid returns early, but CheckCollision still updates the splat time and
    /// position.
    /// </summary>
    public bool DoDraw;
    
    private GameObject m_bloodSplatPrefab;
    private GameObject m_deathStarExplosionPrefab;
 
    void Awake()
    {
        m_isGoreEnabled = GUIMySettings.IsGoreEnabled;
        
        m_deathStarExplosionPrefab = (GameObject)Resources.Load("Effects/DeathStarExplosion");
        
        if (m_isGoreEnabled)
        {
            // The splat prefab is only needed here, because every drawSkid call is guarded by
            // m_isGoreEnabled.
            m_bloodSplatPrefab = (GameObject)Resources.Load("Effects/BloodSysPrefabs/BloodSplatPrefab");
        }
        
        // Compared with the other collider's root so that hits between parts of the same body are
        // ignored.
        m_root = UtilityGameObject.FindRootParent(gameObject);
    }
    
    void Update()
    {
        // The collision callbacks run before this, so they compare the current velocity with the
        // previous frame's.
        m_lastV = rigidbody.velocity;
    }
 
    void OnCollisionEnter(Collision collisionInfo)
    {
        CheckCollision(collisionInfo);
    }
 
    void OnCollisionStay(Collision collisionInfo)
    {
        CheckCollision(collisionInfo);
    }
 
    void CheckCollision(Collision collisionInfo)
    {
        if (m_root == UtilityGameObject.FindRootParent(collisionInfo.gameObject))
            return;
        
        if (m_isGoreEnabled && m_lastSkidTime + REFRESH_TIME <= Time.time)
        {
            Vector3 contactMiddle = Vector3.zero;
            Vector3 normalMiddle = Vector3.zero;
            foreach (ContactPoint contact in collisionInfo.contacts)
            {
                contactMiddle += contact.point;
                normalMiddle  += contact.normal;
            }
            contactMiddle /= collisionInfo.contacts.Length;
            normalMiddle  /= collisionInfo.contacts.Length;
 
            // A new splat needs the averaged contact to lie at least 0.125 units from the last
            // one, and the time and position only advance when it does.
            if ((m_lastSkidPos - contactMiddle).magnitude >= MIN_SKID_DIST)
            {
                m_lastSkidTime = Time.time;
                m_lastSkidPos = contactMiddle;
 
                drawSkid(collisionInfo.transform, normalMiddle, contactMiddle);
            }
        }
        
        if ((m_lastV - rigidbody.velocity).magnitude > MIN_EXPLOSION_V)
        {
            // A velocity change of 20 gives expV 0.6, which is a hard hit. A change of 10 gives
            // 0.3, which only sends OnPlayerHitMessage. A change of 6 gives 0.18, which gives only
            // the explosion. Breaking the guts needs expV 0.8, a change of about 26.7.
            float expV = (m_lastV - rigidbody.velocity).magnitude*0.03f;
            
            if (expV >= 0.5f)
            {
                if (m_isGoreEnabled)
                {
                    Vector3 contactMiddle = Vector3.zero;
                    Vector3 normalMiddle = Vector3.zero;
                    foreach (ContactPoint contact in collisionInfo.contacts)
                    {
                        contactMiddle += contact.point;
                        normalMiddle  += contact.normal;
                    }
                    contactMiddle /= collisionInfo.contacts.Length;
                    normalMiddle  /= collisionInfo.contacts.Length;

                    drawSkid(collisionInfo.transform, normalMiddle, contactMiddle, expV*0.25f);
                }
                gameObject.SendMessageUpwards("OnPlayerHitHard");
                
                //break GUTS!
                if (m_isGoreEnabled && expV >= 0.8f)
                {
                    PlayerDeadGutsFX deadGuts = GetComponent<PlayerDeadGutsFX>();
                    if (deadGuts != null)
                    {
                        deadGuts.Break();
                    }
                }
            }
            else if (expV >= 0.25f)
            {
                // The value is the largest of expV*2.1, 0.25 and speed/10; for expV 0.3 at speed 5
                // that is max(0.63, 0.25, 0.5) = 0.63.
                gameObject.SendMessageUpwards("OnPlayerHitMessage", Mathf.Max(expV*2.1f, Mathf.Max(0.25f, rigidbody.velocity.magnitude/10.0f)));
            }
            // explosion...
            GameObject explo = (GameObject)Instantiate(m_deathStarExplosionPrefab, transform.position, Quaternion.identity);
            explo.particleEmitter.worldVelocity = rigidbody.velocity;
            
            // If the scaled x spread falls below 1, the whole random velocity is replaced with (1,
            // 0, 1).
            Vector3 newRndV = explo.particleEmitter.rndVelocity*expV;
            if (newRndV.x < 1.0f)
            {
                newRndV = new Vector3(1.0f, 0.0f, 1.0f);
            }
            
            explo.particleEmitter.rndVelocity = newRndV;
            float newMaxSize = explo.particleEmitter.maxSize*expV*2.0f;
            if (newMaxSize < explo.particleEmitter.minSize)
            {
                newMaxSize = explo.particleEmitter.minSize;
            }
            explo.particleEmitter.maxSize = newMaxSize;
 
            float newEmission = explo.particleEmitter.maxEmission*expV;
            // Min and max are set equal, so the burst emits an exact count of at least 15
            // particles.
            if (newEmission < 15.0f)
            {
                newEmission = 15.0f;
            }
            explo.particleEmitter.minEmission = newEmission;
            explo.particleEmitter.maxEmission = newEmission;
        }
    }
    
    private void drawSkid(Transform pOtherTransform, Vector3 pNormalMiddle, Vector3 pContactMiddle)
    {
        drawSkid(pOtherTransform, pNormalMiddle, pContactMiddle, 0.0f);
    }
    
    private void drawSkid(Transform pOtherTransform, Vector3 pNormalMiddle, Vector3 pContactMiddle, float pExtraScaler)
    {
        if (!DoDraw) return;
        
        // The splat is raised 0.05 along the normal, with its up axis turned onto the normal.
        GameObject instance_splat = (GameObject)Instantiate(m_bloodSplatPrefab, pContactMiddle + pNormalMiddle*0.05f, Quaternion.FromToRotation(Vector3.up, pNormalMiddle));
        // Both arguments are ints, so this is a whole-degree twist from 0 to 19.
        float rot = Random.Range(0, 20);
        instance_splat.transform.RotateAround(pContactMiddle, pNormalMiddle, rot);
        
        
        float maxSkidScale = MAX_SKID_SCALE;
        
        if (rigidbody.velocity.magnitude < MAX_SKID_SCALE_V)
        {
            maxSkidScale *= rigidbody.velocity.magnitude/MAX_SKID_SCALE_V;
        }
        
        // With a full-speed maximum of 0.75 and no extra scale, a random value of 0.5 gives 0.375.
        float scaler = Random.value*maxSkidScale+pExtraScaler;
        
        // Expressing the velocity in the splat's local space stretches the splat along the
        // direction of travel across the surface.
        Vector3 vInSkidSpace = Quaternion.Inverse(instance_splat.transform.rotation)*rigidbody.velocity;
        vInSkidSpace.Normalize();
        vInSkidSpace.x = Mathf.Max(Mathf.Abs(vInSkidSpace.x), MIN_SKID_SCALE_V);
        vInSkidSpace.z = Mathf.Max(Mathf.Abs(vInSkidSpace.z), MIN_SKID_SCALE_V);
        
        Vector3 newScale = new Vector3(instance_splat.transform.localScale.x*scaler, instance_splat.transform.localScale.y, instance_splat.transform.localScale.z*scaler);
        newScale.x *= vInSkidSpace.x;
        newScale.z *= vInSkidSpace.z;
        
        instance_splat.transform.localScale = newScale;
        
        float diff1 = Mathf.Abs(pOtherTransform.lossyScale.x/pOtherTransform.lossyScale.y);
        float diff2 = Mathf.Abs(pOtherTransform.lossyScale.x/pOtherTransform.lossyScale.z);
        float diff3 = Mathf.Abs(pOtherTransform.lossyScale.y/pOtherTransform.lossyScale.z);
        
        if (diff1 < MAX_PARENT_SCALE_DIFF && diff1 > MAX_PARENT_SCALE_DIFF_INV &&
            diff2 < MAX_PARENT_SCALE_DIFF && diff2 > MAX_PARENT_SCALE_DIFF_INV &&
            diff3 < MAX_PARENT_SCALE_DIFF && diff3 > MAX_PARENT_SCALE_DIFF_INV)
        {
            // Parenting keeps the splat on a moving object; strongly non-uniform parents are
            // skipped because they would skew the rotated splat.
            instance_splat.transform.parent = pOtherTransform;
        }
    }
}
