using UnityEngine;

/// <summary>
/// Asset that holds a list of strings, loaded through Resources (e.g. "Missions/MissionInfo").
/// </summary>
public class StringHolder : ScriptableObject
{
    public string[] content;
}
