/// <summary>
///  Abstract Parent class for storing a Player Trick.
/// </summary>
public abstract class IPlayerScoreTrick
{
	/// <summary>
	/// Allows you to update the Tricks names.
	/// </summary>
	public abstract void OnUpdate();

	/// <summary>
	/// Updates the player's Tricks after an end level.
	/// </summary>
	public abstract void EndLevel();

	/// <summary>
	/// Gets the Score of the trick.
	/// </summary>
	/// <value>The score.</value>
	public abstract int Score{ get;}

	/// <summary>
	/// Gets the name of the trick.
	/// </summary>
	/// <value>The name.</value>
	public abstract string Name{get;}

	/// <summary>
	/// Gets the connective.
	/// </summary>
	/// <value>The connective.</value>
	public abstract string Connective{get;}

	/// <summary>
	/// The string that prefixes the name for a graball
	/// </summary>
	public const string GRAB_PREFIX = "Grabbed ";

	/// <summary>
	/// Adds the style that a level's score of a trick earns to the profile's style bar (at most 1).
	/// </summary>
	protected static void AddStyle(DatabaseDeprecated.Variable pStyle, int pLevelScore)
	{
		if (pLevelScore > 0)
		{
			float style = DatabaseDeprecated.Instance.GetFloat(pStyle, 0f) + UtilityRPG.ScoreToStyle(pLevelScore);
			DatabaseDeprecated.Instance.SetFloat(pStyle, UnityEngine.Mathf.Min(1.0f, style));
		}
	}
}
