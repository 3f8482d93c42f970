/*
 * Keeps settings and progress in PlayerPrefs, keyed by the integer value of a Variable member.
 * Members before _GLOBAL_END are stored unprefixed, and later ones are prefixed "0_" for the local
 * profile or "1_" for the remote one. Every setter that changes a value calls save, which flushes
 * PlayerPrefs and raises OnSave. SavedGameString and LoadSavedGame move the non-global members to
 * and from a "number#value#type;..." string, with numbers relative to _GLOBAL_END. The first
 * access to Instance wipes all prefs when the stored version is missing or older than VERSION.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DatabaseDeprecated
{
	public enum Variable
	{
		_FIRST = 0,
		
		ACCOUNT_NAME,
		ACCOUNT_PASS,
		QUALITY,
		RESOLUTION,
		CTRL_MODE,
		
		GENERAL_VOLUME,
		GENERAL_VOLUME_MUSIC,
		VERSION,
		IS_SIGN_UP_VISITED,
		
		/// <summary>
		/// Value 10; members after it are per-profile and go into saved-game strings, e.g.
		/// CHARACTER_GENERATOR_CONFIG is 11 and is written as number 1.
		/// </summary>
		_GLOBAL_END,
		CHARACTER_GENERATOR_CONFIG,
		IS_CHARACTER_SET,
		
		UNUSED_VAR_STORY_MISSIONS_START,
		
		IS_MISSION_DONE_0,
		IS_MISSION_DONE_1,
		IS_MISSION_DONE_2,
		IS_MISSION_DONE_3,
		IS_MISSION_DONE_4,
		IS_MISSION_DONE_5,
		IS_MISSION_DONE_6,
		IS_MISSION_DONE_7,
		
		TOUCH_SENSIVITY,
		IS_SHADOWS_ENABLED,
		IS_ITEMS_VISITED,
		TILT_SENSIVITY,
		
		JUMP_POWER,
		AIR_ROT_SPEED,
		GROUND_ROT_SPEED,
		SPEED,
		
		SKILL_POINTS,
		LEVEL,
		LEVEL_XP,
		TOP_ITEMS,
		PANTS_ITEMS,
		SHOES_ITEMS,
		EQUIPED_ITEMS,
		
		MONEY,
		RESPECT,
		
		JUMP_STYLE,
		AIR_STYLE,
		GROUND_STYLE,
		SPEED_STYLE,
		RAIL_STYLE,
		WALLRIDE_STYLE,
		HAS_RATED,
		
		IS_MISSION_DONE_8,
		IS_MISSION_DONE_9,
		IS_MISSION_DONE_10,
		IS_MISSION_DONE_11,
		IS_MISSION_DONE_12,
		IS_MISSION_DONE_13,
		IS_MISSION_DONE_14,
		IS_MISSION_DONE_15,
		
		IS_MISSION_DONE_16,
		IS_MISSION_DONE_17,
		IS_MISSION_DONE_18,
		IS_MISSION_DONE_19,
		IS_MISSION_DONE_20,
		IS_MISSION_DONE_21,
		IS_MISSION_DONE_22,
		IS_MISSION_DONE_23,
		
		IS_MISSION_DONE_24,
		IS_MISSION_DONE_25,
		IS_MISSION_DONE_26,
		IS_MISSION_DONE_27,
		IS_MISSION_DONE_28,
		IS_MISSION_DONE_29,
		IS_MISSION_DONE_30,
		IS_MISSION_DONE_31,
		IS_MISSION_DONE_32,
		
		IS_FACEBOOK_LIKED,
		
		IS_JOYSTICK_CONTROL_ON_RIGHT,
		
		IS_GORE_ENABLED,
		
		IS_BUTTON_CONTROL_ON_RIGHT, //control buttons + map
		BUTTON_CONTROL_SIZE,
		LAST_DAILY_REWARD_YEAR,
		LAST_DAILY_REWARD_DAY,
		IS_BUTTON_CONTROL_SIMPLE, //horizontal move
		TAKEN_OFFERS,
		_LAST
	}
	
	public const string DEFAULT_CHARACTER_GENERATOR_CONFIG_STRING_MALE = "male|eyes|male_eyes_brown|face|male_face-1|hair|male_hair-1_brown";
	public const string DEFAULT_CHARACTER_GENERATOR_CONFIG_STRING_FEMALE = "female|eyes|female_eyes_brown|face|female_face-1|hair|female_hair-1_brown";
	
	private const float VERSION = 10f;
	private const string REMOTE_PREFIX = "1_";
	
	private static DatabaseDeprecated s_instance;
	
	private static bool s_isLocal = true;
	public static bool IsLocalProfile
	{
		get{ return s_isLocal; }
		set{ s_isLocal = value; }
	}
	
	public System.Action<bool> OnSave{get;set;}
	
	private DatabaseDeprecated()
	{
	}
	
	public static DatabaseDeprecated Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new DatabaseDeprecated();
				
				float ver = s_instance.GetFloat(Variable.VERSION, -1f);
				// Reset already writes VERSION, so the following SetFloat finds it equal and
				// returns without another save; calling Instance here does not recurse because
				// s_instance is already set.
				if (ver == -1f || ver < VERSION) 
				{
					Instance.Reset();
					Instance.SetFloat(Variable.VERSION, VERSION);
				}
			}
			return s_instance;
		}
	}
	
	
	
	/// <summary>
	/// String which stores all all information about the character's appearance
	/// </summary>
	public string CharacterGeneratorConfigString
	{
		get{return GetString(Variable.CHARACTER_GENERATOR_CONFIG, DEFAULT_CHARACTER_GENERATOR_CONFIG_STRING_FEMALE);}
		set{SetString(Variable.CHARACTER_GENERATOR_CONFIG, value);}
	}
	
	#region get/set functions
	public bool GetBool(Variable name)
	{
		return GetBool(name, false);
	}
	public bool GetBool(Variable name, bool defaultValue)
	{
		// The sentinels read as true here, unlike the other getters, which return the default.
		if (name == Variable._FIRST || name == Variable._LAST)
			return true;
		
		string varName = varToString(name);
		if (PlayerPrefs.HasKey(varName))
			return (PlayerPrefs.GetInt(varName) != 0);
		
		return defaultValue;
	}
	
	public int GetInt(Variable name, int defaultValue)
	{
		if (name == Variable._FIRST || name == Variable._LAST)
			return defaultValue;
		return PlayerPrefs.GetInt(varToString(name), defaultValue);
	}
	
	public float GetFloat(Variable name, float defaultValue)
	{
		if (name == Variable._FIRST || name == Variable._LAST)
			return defaultValue;
		return PlayerPrefs.GetFloat(varToString(name), defaultValue);
	}
	
	public string GetString(Variable name, string defaultValue)
	{
		if (name == Variable._FIRST || name == Variable._LAST)
			return defaultValue;
		return PlayerPrefs.GetString(varToString(name), defaultValue);
	}
                
	public void SetBool(Variable name, bool newValue)
	{
		if (name == Variable._FIRST || name == Variable._LAST)
			return;
		
		string varName = varToString(name);
		int newValueInt = !newValue ? 0 : 1;
		// Skipping an unchanged value also skips PlayerPrefs.Save and the OnSave callback.
		if (PlayerPrefs.HasKey(varName) && PlayerPrefs.GetInt(varName) == newValueInt) //already set
			return;
		PlayerPrefs.SetInt(varName, newValueInt);
		
		save(isGlobal(name));
	}
	
	public void SetInt(Variable name, int newValue)
	{
		if (name == Variable._FIRST || name == Variable._LAST)
			return;
		
		string varName = varToString(name);
		if (PlayerPrefs.HasKey(varName) && PlayerPrefs.GetInt(varName) == newValue) //already set
			return;
		PlayerPrefs.SetInt(varName, newValue);
		
		save(isGlobal(name));
	}
	
	public void SetFloat(Variable name, float newValue)
	{
		if (name == Variable._FIRST || name == Variable._LAST)
			return;
		
		string varName = varToString(name);
		if (PlayerPrefs.HasKey(varName) && PlayerPrefs.GetFloat(varName) == newValue) //already set
			return;
		PlayerPrefs.SetFloat(varName, newValue);
		
		save(isGlobal(name));
	}
	
	public void SetString(Variable name, string newValue)
	{
		if (name == Variable._FIRST || name == Variable._LAST)
			return;
		
		string varName = varToString(name);
		if (PlayerPrefs.HasKey(varName) && PlayerPrefs.GetString(varName) == newValue) //already set
			return;
		PlayerPrefs.SetString(varName, newValue);
		
		save(isGlobal(name));
	}
	#endregion
	
	public void Reset(Variable name)
	{
		string varName = varToString(name);
		if(PlayerPrefs.HasKey(varName))
		{
			PlayerPrefs.DeleteKey(varToString(name));
			// Reports a non-global save even when the removed key is global.
			save(false);
		}
	}
	
	public void Reset()
	{
		// Removes every key, both profile prefixes included; each default setter then finds no key
		// and writes and saves.
		PlayerPrefs.DeleteAll();
		
		SetInt(Variable.CTRL_MODE, 0);
		SetBool(Variable.IS_GORE_ENABLED, true);
		SetBool(Variable.IS_ITEMS_VISITED, true);
		SetBool(Variable.IS_BUTTON_CONTROL_ON_RIGHT, false);
		SetBool(Variable.IS_BUTTON_CONTROL_SIMPLE, true);
		SetBool(Variable.IS_JOYSTICK_CONTROL_ON_RIGHT, false);
		
		SetFloat(Variable.VERSION, VERSION);
		save(false);
	}


	

	
	public void LoadSavedGame(string savedGame)
	{
		// Set first so varToString builds the "1_" keys that the loop below clears.
		IsLocalProfile = false;

		for (int varNum = (int)Variable._GLOBAL_END + 1; varNum < (int)Variable._LAST; varNum++)
		{
			PlayerPrefs.DeleteKey(varToString((Variable)varNum));
		}
		string[] entries = savedGame.Split(';');
		for (int i = 0; i < entries.Length; i++)
		{
			// An entry must split into exactly three parts (number, value, type); others,
			// including the single empty entry from an empty string, are logged and skipped, while
			// a non-numeric number or int value makes int.Parse throw out of the method.
			string[] varValueType = entries[i].Split('#');
			if (varValueType.Length != 3)
			{
				Debug.LogError("LoadSavedGame: format error: " + entries[i] );
				continue;
			}
			string key = varValueType[0];
			// Turns the relative number back into a key, e.g. "1#...#s" becomes "1_11", always
			// under the remote prefix.
			key = (int.Parse(key) + (int)Variable._GLOBAL_END).ToString();
			key = REMOTE_PREFIX + key;
			switch(varValueType[2])
			{
			case "s":
				PlayerPrefs.SetString(key, varValueType[1]);
				break;
			case "i":
				PlayerPrefs.SetInt(key, int.Parse(varValueType[1]));
				break;
			case "f":
				// Written with the invariant culture; a comma from a save of an older version is
				// read as the decimal point.
				PlayerPrefs.SetFloat(key, float.Parse(varValueType[1].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture));
				break;
			default:
				Debug.LogError("LoadSavedGame: undefined type: " + entries[i] );
				break;
			}
		}
		save(false);
	}
	
	/// <summary>
	/// Saves all but the global vars
	/// </summary>
	/// <returns>The string.</returns>
	public string SavedGameString()
	{
		string res = string.Empty;
		
		for (int varNum = (int)Variable._GLOBAL_END + 1; varNum < (int)Variable._LAST; varNum++)
		{
			Variable variable = (Variable)varNum;
			//skip deprecated variables
			if (variable.ToString().StartsWith("_")) continue;
			
			string key = varToString(variable);
			string value;
			
			int number = varNum - (int)Variable._GLOBAL_END;
			
			if (PlayerPrefs.HasKey(key))
			{
				// Finds the stored type by asking for a string, then an int, each with a sentinel
				// default, and treats what remains as a float.
				if (PlayerPrefs.GetString(key, "undefinedvariable77712921") != "undefinedvariable77712921")
				{
					value = PlayerPrefs.GetString(key) + "#s";
				}
				else if (PlayerPrefs.GetInt(key, int.MaxValue) != int.MaxValue)
				{
					value = PlayerPrefs.GetInt(key).ToString() + "#i";
				}
				else
				{
					value = PlayerPrefs.GetFloat(key).ToString(System.Globalization.CultureInfo.InvariantCulture) + "#f";
				}
				// E.g. a stored IS_CHARACTER_SET of 1 adds "2#1#i;"; keys are read under the
				// current profile prefix.
				res = res + number.ToString() + "#" + value + ";";
			}
		}
		if (res.EndsWith(";")) 
			res = res.Remove(res.Length - 1); //remove the last ';'
		return res;
	}
	
	
	private void save(bool isGlobalOnly)
	{
		PlayerPrefs.Save();
		// The flag is true only when a global member changed, so listeners can tell profile data
		// from device settings.
		if (OnSave != null)
			OnSave(isGlobalOnly);
	}
	
	private static bool isGlobal(Variable name)
	{
		// Includes _GLOBAL_END itself, while varToString leaves only members below it unprefixed.
		return name <= Variable._GLOBAL_END;
	}
	
	private static string varToString(Variable name)
	{
		string prefix;
		if (name < Variable._GLOBAL_END)
			prefix = string.Empty;
		else if (s_isLocal)
			prefix = "0_";
		else
			prefix = REMOTE_PREFIX;
		
		// E.g. QUALITY gives "3", and CHARACTER_GENERATOR_CONFIG gives "0_11" locally or "1_11"
		// remotely.
		return prefix + ((int)name).ToString();
	}
}
