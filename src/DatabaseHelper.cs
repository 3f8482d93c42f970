/*
 * Game-wide static helpers that sit on top of the DatabaseDeprecated singleton. They map mission
 * indices to the saved "done" flags and derive feature unlocks from those flags. They throttle web
 * saves to one end-of-frame upload at a time. They also build the clothing catalogue, whose item
 * IDs, names, prices and boosts depend on whether the character config marks the player as female.
 * The catalogue is cached and rebuilt whenever that gender flag changes, so callers always get
 * items matching the current character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class DatabaseHelper
{
	/// <summary>
	/// Gender the cached item dictionary was built for; GetItem compares it with IsFemale to decide
	/// whether the cache is stale.
	/// </summary>
	private static bool s_itemDescriptionsIsFemale = false;
	/// <summary>
	/// Index-ordered list of per-mission completion flags; position i in this array is mission i,
	/// so reordering entries changes which saved flag each mission reads and writes.
	/// </summary>
	private static DatabaseDeprecated.Variable[] s_missionVarArray = {
		DatabaseDeprecated.Variable.IS_MISSION_DONE_0,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_1,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_2,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_3,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_4,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_5,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_6,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_7,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_8,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_9,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_10,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_11,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_12,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_13,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_14,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_15,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_16,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_17,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_18,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_19,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_20,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_21,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_22,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_23,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_24,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_25,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_26,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_27,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_28,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_29,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_30,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_31,
		DatabaseDeprecated.Variable.IS_MISSION_DONE_32,
	};

	/// <summary>
	/// Derived from the array length, so it is 33 with the current entries and valid indices run
	/// from 0 to 32.
	/// </summary>
	public static int MISSION_COUNT { get{ return s_missionVarArray.Length; } }

	public static DatabaseDeprecated.Variable GetMissionVar( int pMissionIndex )
	{
		// Bounds check guards the array access; for example, index 33 or -1 falls through to the
		// error path instead of throwing.
		if ( pMissionIndex >= 0 && pMissionIndex < s_missionVarArray.Length )
		{
			return s_missionVarArray[ pMissionIndex ];
		}

		Debug.LogError( "MISSION INDEX OUT IF BOUNDS! " + pMissionIndex );
		// Callers receive the _FIRST sentinel rather than an exception, so they must not assume
		// the returned variable is a mission flag.
		return DatabaseDeprecated.Variable._FIRST;
	}

	/// <summary>
	/// True from the moment a save is scheduled until the coroutine has handed the data to
	/// WebDatabase; further save requests in that window are ignored.
	/// </summary>
	private static bool s_isSaveWaitingForEndOfFrame = false;

	public static void SaveDatabaseInWeb( bool isGlobalOnly )
	{
		// Calls with isGlobalOnly set do nothing here, and repeated calls within the same frame
		// collapse into one upload.
		if ( !isGlobalOnly && !s_isSaveWaitingForEndOfFrame )
		{
			s_isSaveWaitingForEndOfFrame = true;
			// The worker object hosts the coroutine because a static class cannot run one; it is
			// destroyed later in the server callback.
			UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
			worker.StartCoroutine( saveDatabaseInWebAtEndOfFrame( worker ) );
		}
	}

	private static IEnumerator saveDatabaseInWebAtEndOfFrame( UtilityWorkerBehaviour worker )
	{
		// Waiting until the end of the frame lets every change made during this frame land in the
		// saved string before it is serialized.
		yield return new WaitForEndOfFrame();

		// The save string is captured only now, after the wait, so it reflects the latest state
		// rather than the state at request time.
		WebDatabase.SaveAccountData( worker, DatabaseDeprecated.Instance.SavedGameString(), delegate ( string serverAnswer )
		{
			// Any answer other than exactly "OK" is treated as a failure and shown to the player;
			// the worker is destroyed either way.
			if ( serverAnswer != "OK" )
				UtilityGUI.ShowErrorMessage( "Could not save game progress!\nPlease check your internet connection!" );

			GameObject.Destroy( worker.gameObject );
		} );

		// The flag is cleared right after SaveAccountData returns, not inside the callback, so a
		// new save can be scheduled before the server has answered.
		s_isSaveWaitingForEndOfFrame = false;
	}

	public static bool IsFemale
	{
		// Prefix test on the character generator config; a string beginning with "female" yields
		// true, and anything else, including "male...", yields false.
		get{ return DatabaseDeprecated.Instance.CharacterGeneratorConfigString.StartsWith( "female" ); }
	}

	/// <summary>
	/// Display word used in top names, chosen per gender, so cached names must be rebuilt when the
	/// gender changes.
	/// </summary>
	private static string TSHIRT
	{
		get{ return ( IsFemale ? "shirt" : "t-shirt" ); }
	}


	/// <summary>
	/// Maps a shop slot 0–6 to a gender-specific top ID; any other index returns null. The same
	/// slot numbers are used as keys when building and listing the catalogue.
	/// </summary>
	private static string getTopItem( int index )
	{
		if ( IsFemale )
		{
			switch ( index )
			{
				case 0: return "female_top-1_blue";
				case 1: return "female_top-1_pink";
				case 2: return "female_top-1_green";
				case 3: return "female_top-2_green";
				case 4: return "female_top-2_orange";
				case 5: return "female_top-2_nimike";
				case 6: return "female_top-2_purple";
			}
		}
		else
		{
			switch ( index )
			{
				case 0: return "male_top-1_blue";
				case 1: return "male_top-1_pink";
				case 2: return "male_top-1_yellow";
				case 3: return "male_top-2_gray";
				case 4: return "male_top-2_green";
				case 5: return "male_top-2_nimike";
				case 6: return "male_top-2_orange";
			}
		}
		return null;
	}

	/// <summary>
	/// Pants counterpart of getTopItem: slots 0–6 per gender, null otherwise.
	/// </summary>
	private static string getPantsItem( int index )
	{
		if ( IsFemale )
		{
			switch ( index )
			{
				case 0: return "female_pants-1_dark";
				case 1: return "female_pants-1_green";
				case 2: return "female_pants-1_blue";
				case 3: return "female_pants-2_black";
				case 4: return "female_pants-2_blue";
				case 5: return "female_pants-2_orange";
				case 6: return "female_pants-2_black2";
			}
		}
		else
		{
			switch ( index )
			{
				case 0: return "male_pants-1_dark";
				case 1: return "male_pants-1_green";
				case 2: return "male_pants-1_blue";
				case 3: return "male_pants-2_purple";
				case 4: return "male_pants-2_blue";
				case 5: return "male_pants-2_lillac";
				case 6: return "male_pants-2_globalgrinds";
			}
		}
		return null;
	}

	/// <summary>
	/// Shoes have only six slots, 0–5; index 6 or above returns null.
	/// </summary>
	private static string getShoesItem( int index )
	{
		if ( IsFemale )
		{
			switch ( index )
			{
				case 0: return "female_shoes-1_blue";
				case 1: return "female_shoes-1_yellow";
				case 2: return "female_shoes-1_green";
				case 3: return "female_shoes-2_red";
				case 4: return "female_shoes-2_yellow";
				case 5: return "female_shoes-2_blue";
			}
		}
		else
		{
			switch ( index )
			{
				case 0: return "male_shoes-1_black";
				case 1: return "male_shoes-1_green";
				case 2: return "male_shoes-1_red";
				case 3: return "male_shoes-2_dark";
				case 4: return "male_shoes-2_brown";
				case 5: return "male_shoes-2_red";
			}
		}
		return null;
	}

	public static float GetInitialQuality()
	{
		return 1f;
	}

    public static string GetInitialEquipment()
    {
        return string.Empty;
    }

	/// <summary>
	/// Slot 0 of each category is the free starting item, price 0 with no boosts in GetItem.
	/// </summary>
	public static string GetInitialTop()
	{
		return getTopItem( 0 );
	}

	public static string GetInitialPants()
	{
		return getPantsItem( 0 );
	}

	public static string GetInitialShoes()
	{
		return getShoesItem( 0 );
	}

	/// <summary>
	/// Tab order matches the array order returned by GetShopItems: tops, pants, then shoes.
	/// </summary>
	public static string[] GetShopTabNames()
	{
		return new string[] { "Tops", "Pants", "Shoes" };
	}


	private static Dictionary<string, ItemDescription> s_itemDescriptions = null;

	/// <summary>
	/// Looks up an item by ID from a lazily built dictionary. An ID absent from the dictionary,
	/// such as a male ID while the current character is female, makes the indexer throw
	/// KeyNotFoundException.
	/// </summary>
	public static ItemDescription GetItem( string itemID )
	{
		// Rebuilds on first use and whenever the gender flips, because all keys carry a gender
		// prefix and the shirt wording changes with it.
		if ( s_itemDescriptions == null || s_itemDescriptionsIsFemale != IsFemale )
		{
			s_itemDescriptionsIsFemale = IsFemale;
			// A fresh dictionary replaces the old one wholesale, so no entries of the other gender
			// survive the rebuild.
			s_itemDescriptions = new Dictionary<string, ItemDescription>();

			// Each entry holds ID, display name, price and boosts; prices rise with slot number,
			// and higher slots stack two boost types.
			s_itemDescriptions.Add( getTopItem( 0 ), new ItemDescription( getTopItem( 0 ), "Shabby " + TSHIRT, 0, new BoostBase[]{	} ) );
			s_itemDescriptions.Add( getTopItem( 1 ), new ItemDescription( getTopItem( 1 ), "Handsome " + TSHIRT, 15, new BoostBase[]{ new BoostSkill( BoostType.AIR_SPIN, 1 ) } ) );
			s_itemDescriptions.Add( getTopItem( 2 ), new ItemDescription( getTopItem( 2 ), "Alrotia Germany Shop " + TSHIRT, 29, new BoostBase[]{ new BoostSkill( BoostType.SPEED, 1 ) } ) );
			s_itemDescriptions.Add( getTopItem( 3 ), new ItemDescription( getTopItem( 3 ), "Hoody", 99, new BoostBase[]{ new BoostSkill( BoostType.AIR_SPIN, 2 ) } ) );
			s_itemDescriptions.Add( getTopItem( 4 ), new ItemDescription( getTopItem( 4 ), "Slidework Hoody", 299, new BoostBase[]{ new BoostSkill( BoostType.SPEED, 2 ) } ) );
			s_itemDescriptions.Add( getTopItem( 5 ), new ItemDescription( getTopItem( 5 ), "Nimike Hoody", 599, new BoostBase[]{ new BoostSkill( BoostType.AIR_SPIN, 2 ), new BoostSkill( BoostType.SPEED, 1 ) } ) );
			s_itemDescriptions.Add( getTopItem( 6 ), new ItemDescription( getTopItem( 6 ), "Global Grinds Hoody", 899, new BoostBase[]{ new BoostSkill( BoostType.AIR_SPIN, 2 ), new BoostSkill( BoostType.SPEED, 2 ) } ) );

			s_itemDescriptions.Add( getPantsItem( 0 ), new ItemDescription( getPantsItem( 0 ), "Shabby pants", 0, new BoostBase[]{	} ) );
			s_itemDescriptions.Add( getPantsItem( 1 ), new ItemDescription( getPantsItem( 1 ), "Handsome pants", 15, new BoostBase[]{ new BoostSkill( BoostType.GROUND_SPIN__GRIP, 1 ) } ) );
			s_itemDescriptions.Add( getPantsItem( 2 ), new ItemDescription( getPantsItem( 2 ), "Nice pants", 29, new BoostBase[]{ new BoostSkill( BoostType.SPEED, 1 ) } ) );
			s_itemDescriptions.Add( getPantsItem( 3 ), new ItemDescription( getPantsItem( 3 ), "Alrotia Germany Shop pants", 99, new BoostBase[]{ new BoostSkill( BoostType.GROUND_SPIN__GRIP, 2 ) } ) );
			s_itemDescriptions.Add( getPantsItem( 4 ), new ItemDescription( getPantsItem( 4 ), "Global Grinds pants", 299, new BoostBase[]{ new BoostSkill( BoostType.SPEED, 2 ) } ) );
			s_itemDescriptions.Add( getPantsItem( 5 ), new ItemDescription( getPantsItem( 5 ), "Expensive pants", 599, new BoostBase[]{ new BoostSkill( BoostType.GROUND_SPIN__GRIP, 2 ), new BoostSkill( BoostType.SPEED, 1 ) } ) );
			s_itemDescriptions.Add( getPantsItem( 6 ), new ItemDescription( getPantsItem( 6 ), "GG mega pants", 899, new BoostBase[]{ new BoostSkill( BoostType.GROUND_SPIN__GRIP, 2 ), new BoostSkill( BoostType.SPEED, 2 ) } ) );

			// Shoe slots 2 and 3, and slots 4 and 5, share the same name, price and boost while
			// having different IDs.
			s_itemDescriptions.Add( getShoesItem( 0 ), new ItemDescription( getShoesItem( 0 ), "Shabby shoes", 0, new BoostBase[]{  } ) );
			s_itemDescriptions.Add( getShoesItem( 1 ), new ItemDescription( getShoesItem( 1 ), "Cheap shoes", 19, new BoostBase[]{ new BoostSkill( BoostType.JUMP_POWER, 1 ) } ) );
			s_itemDescriptions.Add( getShoesItem( 2 ), new ItemDescription( getShoesItem( 2 ), "Alrotia Germany Shop shoes", 99, new BoostBase[]{ new BoostSkill( BoostType.JUMP_POWER, 2 ) } ) );
			s_itemDescriptions.Add( getShoesItem( 3 ), new ItemDescription( getShoesItem( 3 ), "Alrotia Germany Shop shoes", 99, new BoostBase[]{ new BoostSkill( BoostType.JUMP_POWER, 2 ) } ) );
			s_itemDescriptions.Add( getShoesItem( 4 ), new ItemDescription( getShoesItem( 4 ), "Global Grinds shoes", 499, new BoostBase[]{ new BoostSkill( BoostType.JUMP_POWER, 3 ) } ) );
			s_itemDescriptions.Add( getShoesItem( 5 ), new ItemDescription( getShoesItem( 5 ), "Global Grinds shoes", 499, new BoostBase[]{ new BoostSkill( BoostType.JUMP_POWER, 3 ) } ) );
		}

		return s_itemDescriptions[ itemID ];
	}

	/// <summary>
	/// Returns three arrays in tab order, sized 7, 7 and 6. The first GetItem call triggers the
	/// cache build, so every element comes from the same gender's catalogue.
	/// </summary>
	public static ItemDescription[][] GetShopItems()
	{
		ItemDescription[] tops = new ItemDescription[] { GetItem( getTopItem( 0 ) ), GetItem( getTopItem( 1 ) ), GetItem( getTopItem( 2 ) ), GetItem( getTopItem( 3 ) ), GetItem( getTopItem( 4 ) ), GetItem( getTopItem( 5 ) ), GetItem( getTopItem( 6 ) ) };
		ItemDescription[] pants = new ItemDescription[] { GetItem( getPantsItem( 0 ) ), GetItem( getPantsItem( 1 ) ), GetItem( getPantsItem( 2 ) ), GetItem( getPantsItem( 3 ) ), GetItem( getPantsItem( 4 ) ), GetItem( getPantsItem( 5 ) ), GetItem( getPantsItem( 6 ) ) };
		ItemDescription[] shoes = new ItemDescription[] { GetItem( getShoesItem( 0 ) ), GetItem( getShoesItem( 1 ) ), GetItem( getShoesItem( 2 ) ), GetItem( getShoesItem( 3 ) ), GetItem( getShoesItem( 4 ) ), GetItem( getShoesItem( 5 ) ) };

		return new ItemDescription[][] { tops, pants, shoes };
	}

	/// <summary>
	/// Any variable other than the three listed maps to AIR_SPIN, including unrelated variables.
	/// </summary>
	public static BoostType VariableToBoostType( DatabaseDeprecated.Variable variable )
	{
		switch ( variable )
		{
			case DatabaseDeprecated.Variable.SPEED: return BoostType.SPEED;
			case DatabaseDeprecated.Variable.GROUND_ROT_SPEED: return BoostType.GROUND_SPIN__GRIP;
			case DatabaseDeprecated.Variable.JUMP_POWER: return BoostType.JUMP_POWER;
			default: return BoostType.AIR_SPIN;
		}
	}

	#region REWARD PROPERTIES

	/// <summary>
	/// Each unlock reads a single mission flag: free play after mission 0, skills after 1, items
	/// after 2, mini games after 3, global ranking after 4.
	/// </summary>
	public static bool IsMiniGamesUnlocked
	{
		get { return DatabaseDeprecated.Instance.GetBool( DatabaseDeprecated.Variable.IS_MISSION_DONE_3 ); }
	}

	public static bool IsFreePlayUnlocked
	{
		get{ return DatabaseDeprecated.Instance.GetBool( DatabaseDeprecated.Variable.IS_MISSION_DONE_0 ); }
	}

	public static bool IsItemsUnlocked
	{
		get{ return DatabaseDeprecated.Instance.GetBool( DatabaseDeprecated.Variable.IS_MISSION_DONE_2 ); }
	}

	public static bool IsSkillsUnlocked
	{
		get{ return DatabaseDeprecated.Instance.GetBool( DatabaseDeprecated.Variable.IS_MISSION_DONE_1 ); }
	}

	/// <summary>
	/// Shop access follows the same flag as items, mission 2.
	/// </summary>
	public static bool IsShopUnlocked
	{
        get { return IsItemsUnlocked; }
	}

	public static bool IsGlobalRankingUnlocked
	{
		get{ return DatabaseDeprecated.Instance.GetBool( DatabaseDeprecated.Variable.IS_MISSION_DONE_4 ); }
	}

	/// <summary>
	/// True once any one of missions 8, 9, 10 or 11 is done; evaluation stops at the first true
	/// flag.
	/// </summary>
	public static bool IsReadyToRate
	{
		get
		{
			return
				DatabaseDeprecated.Instance.GetBool( DatabaseDeprecated.Variable.IS_MISSION_DONE_8 ) ||
				DatabaseDeprecated.Instance.GetBool( DatabaseDeprecated.Variable.IS_MISSION_DONE_9 ) ||
				DatabaseDeprecated.Instance.GetBool( DatabaseDeprecated.Variable.IS_MISSION_DONE_10 ) ||
				DatabaseDeprecated.Instance.GetBool( DatabaseDeprecated.Variable.IS_MISSION_DONE_11 );
		}
	}

	#endregion
}
