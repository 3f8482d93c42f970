/*
 * Keeps game settings and profile data in PlayerPrefs, addressed through the Variable enum rather
 * than raw keys. Values ordered before _GLOBAL_END are stored under their enum number alone, while
 * later ones get a "0_" or "1_" prefix depending on IsLocalProfile, so a local and a loaded remote
 * profile can sit side by side. Every setter writes only on change, then flushes PlayerPrefs and
 * raises OnSave. SavedGameString and LoadSavedGame turn the per-profile values into a
 * ';'-separated text and back, shifting indices so the first per-profile variable is numbered 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Простой класс для хранения настроек.
/// </summary>
public class Database
{
	private const float VERSION = 10.0f;

	private const string REMOTE_PREFIX = "1_";

	/// <summary>
	/// The numeric value of each member is its stored key and its saved-game index, so inserting a
	/// member in the middle renumbers every later key and orphans stored data; members before
	/// _GLOBAL_END are shared by all profiles, later ones are per profile.
	/// </summary>
	public enum Variable {
		_FIRST,
		ACCOUNT_NAME,
		ACCOUNT_PASS,
		QUALITY,
		RESOLUTION,
		IS_TOUCH_CTRL_MODE,
		GENERAL_VOLUME,
		GENERAL_VOLUME_MUSIC,
		VERSION,
		IS_SIGN_UP_VISITED,
		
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
		IS_GORE_ENABLED,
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
		
		_LAST
	}

	static private Database s_instance = null;

	/// <summary>
	/// via OnSave.Invoke(isGlobalOnly);
	/// </summary>
	public System.Action<bool> OnSave { get; set; }

	/// <summary>
	/// Chooses the key prefix for per-profile values; LoadSavedGame switches it to false.
	/// </summary>
	static private bool s_isLocal = true;

	static public bool IsLocalProfile {
		get{ return s_isLocal; }
		set{ s_isLocal = value; }
	}

	/// <summary>
	/// Created lazily on first access; if the stored VERSION is missing (-1) or older than the
	/// VERSION constant, all PlayerPrefs are wiped and defaults rewritten. The inner
	/// Database.Instance calls reach the already assigned s_instance, so they do not recurse.
	/// </summary>
	static public Database Instance {
		get {
			if (s_instance == null) {
				s_instance = new Database();

				float version = s_instance.GetFloat(Variable.VERSION, -1.0f);
				if (version == -1.0f || version < VERSION) {
					Database.Instance.Reset();	
					Database.Instance.SetFloat(Variable.VERSION, VERSION); 
				}
			}
			return s_instance;
		}
	}

	#region Public values
	/// <summary>
	/// Falls back to the female default when nothing is stored under the current profile prefix.
	/// </summary>
	public string CharacterGeneratorConfigString {
		get { return GetString(Variable.CHARACTER_GENERATOR_CONFIG, DEFAULT_CHARACTER_GENERATOR_CONFIG_STRING_FEMALE); }
		set { SetString(Variable.CHARACTER_GENERATOR_CONFIG, value); }
	}

	public const string DEFAULT_CHARACTER_GENERATOR_CONFIG_STRING_MALE = "male|eyes|male_eyes_brown|face|male_face-1|hair|male_hair-1_brown";
	public const string DEFAULT_CHARACTER_GENERATOR_CONFIG_STRING_FEMALE = "female|eyes|female_eyes_brown|face|female_face-1|hair|female_hair-1_brown";
#endregion
	
	public bool GetBool(Variable name) {
		return GetBool(name, false);
	}

	/// <summary>
	/// Bools are stored as ints, so any nonzero value reads as true; the sentinel members _FIRST
	/// and _LAST read true without touching PlayerPrefs.
	/// </summary>
	public bool GetBool(Variable name, bool defaultValue) {
		if (name == Variable._FIRST || name == Variable._LAST) {
			return true;
		}
		
		string key = varToString(name);
		if (PlayerPrefs.HasKey(key)) {
			return PlayerPrefs.GetInt(key) == 0 ? false : true;
		} else {
			return defaultValue;
		}
	}
	
	/// <summary>
	/// Returns defaultValue for the sentinel members or a missing key.
	/// </summary>
	public float GetFloat(Variable name, float defaultValue) {
		if (name == Variable._FIRST || name == Variable._LAST) {
			return defaultValue;
		}
		
		return PlayerPrefs.GetFloat(varToString(name), defaultValue);
	}
	
	public string GetString(Variable name, string defaultValue) {
		if (name == Variable._FIRST || name == Variable._LAST) {
			return defaultValue;
		}
		
		return PlayerPrefs.GetString(varToString(name), defaultValue);
	}
	
	/// <summary>
	/// Skips both the write and the save when the same value is already stored, so repeated calls
	/// do not raise OnSave; the float and string setters follow the same pattern.
	/// </summary>
	public void SetBool(Variable name, bool newValue) {
		if (name == Variable._FIRST || name == Variable._LAST) {
			return;
		}

		string key = varToString(name);
		int intNewValue = newValue ? 1 : 0;
		if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == intNewValue) {
			return;
		}
	
		PlayerPrefs.SetInt(key, intNewValue);
		save(isGlobal(name));
	}
	
	public void SetFloat(Variable name, float newValue) {
		if (name == Variable._FIRST || name == Variable._LAST) {
			return ;
		}

		string key = varToString(name);
		if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetFloat(key) == newValue) {
			return;
		}

		PlayerPrefs.SetFloat(key, newValue);
		save(isGlobal(name));
	}
	
	public void SetString(Variable name, string newValue) {
		if (name == Variable._FIRST || name == Variable._LAST) {
			return ;
		}
		
		string key = varToString(name);
		if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key) == newValue) {
			return;
		}
		
		PlayerPrefs.SetString(key, newValue);
		save(isGlobal(name));
	}
	
	/// <summary>
	/// Deletes one key and saves only if it existed; OnSave gets false whatever the variable's
	/// scope.
	/// </summary>
	public void Reset(Variable name) {
		string key = varToString(name);
		if (PlayerPrefs.HasKey(key)) {
			PlayerPrefs.DeleteKey(varToString(name));
			save(false);
		}
	}
	
	/// <summary>
	/// Wipes every key, including both profiles' data, then restores touch control, gore and the
	/// version stamp; each of these setters saves on its own before the final save.
	/// </summary>
	public void Reset() {
		PlayerPrefs.DeleteAll();
		SetBool(Variable.IS_TOUCH_CTRL_MODE, true);
		SetBool(Variable.IS_GORE_ENABLED, true);
		SetFloat(Variable.VERSION, VERSION);
		save(false);
	}
	
	/// <summary>
	/// Expects records "index#value#type" separated by ';', type being s, i or f. Example:
	/// "27#500#i" becomes index 37 (MONEY), stored as int 500 under key "1_37".
	/// </summary>
	public void LoadSavedGame(string savedGame) 
	{
		// Must come first so the clearing loop below deletes the "1_" keys.
		IsLocalProfile = false;
		
		for (int i = (int)Variable.CHARACTER_GENERATOR_CONFIG; i < (int)Variable._LAST; i++) {
			Variable var = (Variable)(i);
			PlayerPrefs.DeleteKey(varToString(var));
		}
		
		string[] parts = savedGame.Split(';');
		
		for(int i = 0; i < parts.Length; i++)
		{
			string[] record = parts[i].Split('#');
			
			// Records without exactly three fields, and unknown type letters, are logged and
			// skipped; a non-numeric index or value makes int.Parse or float.Parse throw.
			if (record.Length == 3) {
				string key = record[0];
				key = (int.Parse(key) + (int)Variable._GLOBAL_END).ToString();
				key = REMOTE_PREFIX + key;
				
				switch(record[2]) {
					case "s": PlayerPrefs.SetString(key, record[1]); break;
					case "i": PlayerPrefs.SetInt(key, int.Parse(record[1])); break;
					// Commas become dots so values written with a comma decimal separator still
					// parse under the invariant culture.
					case "f": PlayerPrefs.SetFloat(key, float.Parse(record[1].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture)); break;
					default:
						Debug.LogError("LoadSavedGame: undefined type: " + parts[i]);
						break;
				}
			} else {
				Debug.LogError("LoadSavedGame: format error: " + parts[i]);
			}
		}
		
		save(false);
	}
	
	/// <summary>
	/// Serialises each stored per-profile value under the current prefix in the format
	/// LoadSavedGame reads; unset variables are left out, and the result is empty when none is set.
	/// </summary>
	public string SavedGameString()
	{
		string retVal = string.Empty;
		
		for (int i = (int)Variable.CHARACTER_GENERATOR_CONFIG; i < (int)Variable._LAST; i++) {
			Database.Variable var = (Database.Variable)i;
			
			if (var.ToString().StartsWith("_") == false) {
				string varName = varToString(var);
				
				// Index relative to _GLOBAL_END, so CHARACTER_GENERATOR_CONFIG (11) is written as
				// 1.
				string left = (int)var - (int)Variable._GLOBAL_END + "";
				string right;
				
				if (PlayerPrefs.HasKey(varName)) {
					// PlayerPrefs has no type query, so the type is probed: a string read that
					// does not return the sentinel default means a string, otherwise an int read
					// that does not return int.MaxValue means an int, and anything else is read as
					// a float.
					if (PlayerPrefs.GetString(varName, "undefinedvariable77712921") != "undefinedvariable77712921") {
						right = PlayerPrefs.GetString(varName) + "#s";
					} else if (PlayerPrefs.GetInt(varName, int.MaxValue) != int.MaxValue) {
						right = PlayerPrefs.GetInt(varName) + "#i";
					} else {
						right = PlayerPrefs.GetFloat(varName).ToString(System.Globalization.CultureInfo.InvariantCulture) + "#f";
					}
					
					retVal += left + "#" + right + ";";
				}
			}
		}
		
		if (retVal.EndsWith(";")) {
			retVal = retVal.Remove(retVal.Length - 1); // trim last symbol
		}
		
		return retVal;
	}
	
	/// <summary>
	/// OnSave receives true only when a global variable changed.
	/// </summary>
	private void save(bool isGlobalOnly) {
		PlayerPrefs.Save();

		if (OnSave != null) {
			OnSave.Invoke(isGlobalOnly);
		}
	}
	
	/// <summary>
	/// Includes _GLOBAL_END itself.
	/// </summary>
	static private bool isGlobal(Variable name) {
		return name <= Variable._GLOBAL_END;
	}
	
	/// <summary>
	/// Example: QUALITY (3) maps to "3", MONEY (37) to "0_37" for the local profile or "1_37" for a
	/// loaded one.
	/// </summary>
	static private string varToString(Variable name) {
		string prefix;
		if (name < Variable._GLOBAL_END) { 
			prefix = string.Empty;
		} else {
			if (s_isLocal) {
				prefix = "0_";
			} else {
				prefix = REMOTE_PREFIX; 	
			}
		}
		
		return prefix + (int)name;
	}

	Database() {}
	
	static Dictionary<string, int> bm;
}
