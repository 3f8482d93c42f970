/// <summary>
/// Nine GUI window kinds, numbered from LOGIN as 0 to SHOP as 8.
/// </summary>
public enum GUIWindowType
{
	LOGIN,
	MAIN,
	PLAY,
	SETTINGS,
	CONTROLS,
	CREDITS,
	DRESSING_ROOM,
	SKILLS,
	SHOP,
}
