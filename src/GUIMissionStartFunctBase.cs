/*
 * Collects per-mission start settings and applies them at two points of the mission lifecycle: an
 * override GUI type, a level prefab override flag, a forced ghost, a player start position and
 * rotation, and extra Resources prefabs. BeforeLoadLevel writes the level-creator settings into
 * GUILevelCreator's static state, so it has to run before the level loads. StartLevel then forces
 * the ghost, moves the tagged player and spawns the prefabs into the loaded scene. The setter
 * methods only record values, so they must be called before those two overrides run.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class GUIMissionStartFunctBase : GUIMissionBase
{

	/// <summary>
	/// -1 and null are the unset markers; IsSpecificGhostSet becomes true as soon as any one of the
	/// three ghost fields differs from them.
	/// </summary>
	private	int						m_ghostScore					=	-1;
	private	string					m_ghost							=	null;
	private	string					m_ghostText						=	null;

    private List<string> 			m_prefabs 						= 	new List<string>();

	private	bool					m_isStartPosSet					=	false;
	private	Vector3					m_startPos;
	private	bool					m_isStartRotSet					=	false;
	private	Quaternion				m_startRot;
	
	private	bool					m_isLevelPrefabOverride			=	false;

	private	GUILevelCreator.GUIType	m_overrideLvlType	=	GUILevelCreator.GUIType.UNDEFINED;
	public	GUILevelCreator.GUIType	OverrideLvlType
	{
		get
		{
			return m_overrideLvlType;
		}
		set
		{
			m_overrideLvlType	=	value;
		}
	}
	
	public	bool					IsSpecificGhostSet
	{
		get
		{
			return m_ghostScore != -1 || m_ghost != null || m_ghostText != null;
		}
	}
	public void SetSpecificGhost(int pGhostScore, string pGhost, string pGhostText)
	{
		m_ghostScore		=	pGhostScore;
		m_ghost				=	pGhost;
		m_ghostText			=	pGhostText;
	}
	
	public void SetSpecificStartPosition(Vector3 pSpecificStartPosition)
	{
		m_isStartPosSet					=	true;
		m_startPos						=	pSpecificStartPosition;
	}
	
	public void SetSpecificStartRotation(Quaternion pSpecificStartRotation)
	{
		m_isStartRotSet			=	true;
		m_startRot			=	pSpecificStartRotation;
	}
	
	public void SetLevelPrefabOverride()
	{
		m_isLevelPrefabOverride	=	true;
	}

	public void AddPrefabToLevel(string prefabPath)
	{
        m_prefabs.Add(prefabPath);
	}

	#region Overrides of GUIMissionBase

	public override void BeforeLoadLevel()
	{
		if (this.OverrideLvlType != GUILevelCreator.GUIType.UNDEFINED)
		{
			// overrides the level GUI type
			GUILevelCreator.s_overrideGUIType	=	this.OverrideLvlType;
		}
		if (m_isLevelPrefabOverride)
		{
			GUILevelCreator.SetPrefabOverride();
		}
	}

	public override void StartLevel()
	{
		if (this.IsSpecificGhostSet)
		{
			ForcedGhostData ghostData		=	new ForcedGhostData(UtilityGhost.GetHighscoresTableName(),
																	this.m_ghostText,
																	this.m_ghostScore,
																	GUIConst.Platform.PC);
			ghostData.Force(m_ghost);
	
			UtilityGhost.ForceGhost(ghostData);
		}
		
		
		// If no object carries the "Player" tag, the stored position and rotation are skipped
		// without error.
		GameObject player	=	GameObject.FindWithTag("Player");
		if (player != null)
		{
			if (m_isStartPosSet)
			{
				player.transform.position	=	m_startPos;
			}
			if (m_isStartRotSet)
			{
				player.transform.rotation	=	m_startRot;
			}
		}

        // Each path is loaded through Resources and instantiated once, in the order
        // AddPrefabToLevel received them.
        foreach (string prefab in m_prefabs)
        {
            Object.Instantiate(Resources.Load(prefab)); 
        }
	}
	
	#endregion
	
}
