using UnityEngine;

public class UtilityWorkerBehaviour : MonoBehaviour 
{
	// ////////////////////////////////////////////////////////////////////////////////
	// ATTRIBUTES
	// ////////////////////////////////////////////////////////////////////////////////
	private static int s_counter = 0;
	
	// ////////////////////////////////////////////////////////////////////////////////
	// FUNCTIONS
	// ////////////////////////////////////////////////////////////////////////////////
	/// <summary>
  /// Help method to create a new game object holding a worker
	/// </summary>
  /// <returns>worker component</returns>
	public static UtilityWorkerBehaviour GetWorker()
	{
		// The counter only gives each worker object a distinct name; the worker is not reused.
		GameObject worker = new GameObject("Worker Game Object " + s_counter);
		s_counter++;
		return worker.AddComponent<UtilityWorkerBehaviour>();
	}
	
	/// <summary>
  /// Awake method to maintain the worker through all scenes
	/// </summary>
	private void Awake()
	{
        // Kept across scene loads so the coroutine can finish after a level change; the caller
        // must destroy it.
        DontDestroyOnLoad(gameObject);
	}
}
