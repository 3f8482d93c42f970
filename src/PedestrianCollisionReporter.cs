using UnityEngine;

/// <summary>
/// Reports back to the pedestrian root with the OnPlayerCollision event when the player hits us.
/// </summary>
public class PedestrianCollisionReporter : MonoBehaviour 
{
	public GameObject PedestrianRoot;
	public WaypointRunner WaypointScript;
	
	// Use this for initialization
    void Start ()
    {
        if (PedestrianRoot == null) {
            Debug.LogError("PedestrianCollisionReporter: PedestrianRoot is not set!");
        }
    }
	
	/// <summary>
	/// Colliders inside the pedestrian's own hierarchy are ignored, so only outside objects report
	/// a hit.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		// Throws if PedestrianRoot is unset; Start only logs that case.
		if (!other.gameObject.transform.IsChildOf(PedestrianRoot.transform)) {
			PedestrianRoot.SendMessage("OnPlayerCollision");
			
			if (WaypointScript != null) {
				WaypointScript.enabled = false; // stop moving immediately	
			}
		}
	}
}
