/*
 * Typed getters and setters over PlayerPrefs, keyed by a Var whose ID is the PlayerPrefs key. A
 * setter returns early when the key already holds the same value. Otherwise it writes the value,
 * calls PlayerPrefs.Save and raises OnSave with the Var's type.
 */
using UnityEngine;


public static class DB
{
	public enum VarType
	{
		LOCAL
	}
	
	public static System.Action<VarType> OnSave { get; set; }




	public class Var
	{
		public string ID { get; private set; }
		public VarType Type { get; private set; }
		
		/// <summary>
		/// An int ID becomes its decimal string, so Var(t, 5) and Var(t, "5") share one key.
		/// </summary>
		public Var(VarType pType, int pID) : this(pType, pID.ToString())
		{
			
		}
		
		public Var(VarType pType, string pID)
		{
			this.Type = pType;
			this.ID = pID;
		}
	}
	
	
	public static class Vars
	{
        public static Var LocalScore(string pHighscoresTableName)
        {
            // Table "Easy" gives key "EasyS", and LocalReplay gives "EasyR", so one table's score
            // and replay never collide.
            return new Var(VarType.LOCAL, pHighscoresTableName + "S");
        }

        public static Var LocalReplay(string pHighscoresTableName)
        {
            return new Var(VarType.LOCAL, pHighscoresTableName + "R");
        }
	}
	
	
	
	
	
	public static bool GetBool(Var pVar)
	{
		return GetBool(pVar, false);
	}
	
	public static bool GetBool(Var pVar, bool pDefaultValue)
	{
		if (PlayerPrefs.HasKey(pVar.ID) == true)
		{
			// Bools are stored as ints, and any nonzero value reads as true.
			return PlayerPrefs.GetInt(pVar.ID) == 0 ? false : true;
		}
		else
		{
			return pDefaultValue;
		}
	}
	
	public static int GetInt(Var pVar, int pDefaultValue)
	{
		return PlayerPrefs.GetInt(pVar.ID, pDefaultValue);
	}
	
	public static float GetFloat(Var pVar, float pDefaultValue)
	{
		return PlayerPrefs.GetFloat(pVar.ID, pDefaultValue);
	}
	
	public static string GetString(Var pVar, string pDefaultValue)
	{
		return PlayerPrefs.GetString(pVar.ID, pDefaultValue);
	}

	
	
	
	public static void SetBool(Var pVar, bool pNewValue)
	{
		int newIntValue = pNewValue == true ? 1 : 0;
		// The HasKey test matters because GetInt returns 0 for a missing key: without it, a first
		// SetBool(false) would be skipped and never stored.
		if(PlayerPrefs.HasKey(pVar.ID) == true && PlayerPrefs.GetInt(pVar.ID) == newIntValue)
		{
			return;
		}
		
		PlayerPrefs.SetInt(pVar.ID, newIntValue);
		save(pVar.Type);
	}
	
	public static void SetInt(Var pVar, int pNewValue)
	{
		if(PlayerPrefs.HasKey(pVar.ID) == true && PlayerPrefs.GetInt(pVar.ID) == pNewValue)
		{
			return;
		}
		
		PlayerPrefs.SetInt(pVar.ID, pNewValue);
		save(pVar.Type);
	}
	
	public static void SetFloat(Var pVar, float pNewValue)
	{
		// Exact float equality, so a value that differs only by rounding still triggers a save.
		if(PlayerPrefs.HasKey(pVar.ID) == true && PlayerPrefs.GetFloat(pVar.ID) == pNewValue)
		{
			return;
		}
		
		PlayerPrefs.SetFloat(pVar.ID, pNewValue);
		save(pVar.Type);
	}
	
	public static void SetString(Var pVar, string pNewValue)
	{
		if(PlayerPrefs.HasKey(pVar.ID) == true && PlayerPrefs.GetString(pVar.ID) == pNewValue)
		{
			return;
		}
		
		PlayerPrefs.SetString(pVar.ID, pNewValue);
		save(pVar.Type);
	}
	
	
	
	
	/// <summary>
	/// Runs only after a real change, and each change writes PlayerPrefs to disk once.
	/// </summary>
	private static void save(VarType pType)
	{
        PlayerPrefs.Save();

		if(OnSave != null)
		{
			OnSave(pType);
		}
	}
}
