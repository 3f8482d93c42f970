using UnityEngine;

/// <summary>
/// Class that represents Snow Remote Player.
/// </summary>
public class RemotePlayer : MonoBehaviour
{
	/// <summary>
	/// The Player config.
	/// </summary>
	public string mGeneratorConfig;

	/// <summary>
	/// Start the player model.
	/// </summary>
	private void Start()
	{
		if (string.IsNullOrEmpty(this.mGeneratorConfig))
		{
			Debug.LogError("RemoteRider: Start: mGeneratorConfig not set!");
			// Without a config no model can be built, so the component switches itself off.
			base.enabled = false;
			return;
		}
		GameObject model = UtilityPlayer.InstantiatePlayerModel(this.mGeneratorConfig, GUIMySettings.Quality);
		// Parent first, then reset local values, so the rider's own transform alone places and
		// sizes the model.
		model.transform.parent = base.transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
		model.transform.localScale = Vector3.one;
	}
}
