/// <summary>
/// Three level kinds, numbered 0 to 2: MENU, GAME and INTERMEDIATE.
/// </summary>
public enum AD_ELevelType
{
	MENU,
	GAME,
	INTERMEDIATE	
}
