/*
 * Keeps the player's clothing items, the equipped choice for each category and the money, all
 * backed by values stored in DatabaseDeprecated. Each category's owned items are stored as one
 * '|'-joined string, and the equipped choices as '|'-joined indices into those lists, in the order
 * top, pants, shoes. Every change is written to storage first and then readDatabase runs, which
 * reloads the arrays and clears the boost cache, so the in-memory copies follow what is stored.
 * GetBoost adds up the boosts of the three equipped items as found through DatabaseHelper.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInventory {
    public const string CATEGORY_TOP = "top";
    public const string CATEGORY_PANTS = "pants";
    public const string CATEGORY_SHOES = "shoes";

    private int mMoney;
    private string[] mTopItems;
    private string[] mPantsItems;
    private string[] mShoesItems;
    /// <summary>
    /// Indices into the item arrays: slot 0 is top, 1 is pants and 2 is shoes, matching the three
    /// equipped properties and EquipItem.
    /// </summary>
    private int[] mEquippedItems;
    /// <summary>
    /// Holds one summed boost per type for the current equipped items, and is emptied by every
    /// readDatabase.
    /// </summary>
    private Dictionary<BoostType, float> mBoosts = new Dictionary<BoostType, float>();


    public PlayerInventory() {
        readDatabase();
    }

    public int Money {
        get {return mMoney;}
    }

    public string[] TopItems {
        get {return mTopItems;}
    }

    public string TopEquippedItem {
        get {return mTopItems [mEquippedItems[0]];}
    }

    public string[] PantsItems {
        get {return mPantsItems;}
    }

    public string PantsEquippedItem {
        get {return mPantsItems [mEquippedItems[1]];}
    }

    public string[] ShoesItems {
        get {return mShoesItems;}
    }

    public string ShoesEquippedItem {
        get {return mShoesItems [mEquippedItems[2]];}
    }

    public string GetEquippedItem(string category){
        switch(category){
            case CATEGORY_TOP: return TopEquippedItem;
            case CATEGORY_PANTS: return PantsEquippedItem;
            case CATEGORY_SHOES:
            // Any category that is not top or pants, null included, is treated as shoes.
            default:  return ShoesEquippedItem;
        }
    }

    public string[] GetItems(string category){
        switch(category){
            case CATEGORY_TOP: return TopItems;
            case CATEGORY_PANTS: return PantsItems;
            case CATEGORY_SHOES:
            default:  return ShoesItems;
        }
    }
    /// <summary>
    /// Gives, for example, "|top|a|pants|b|shoes|c" when a, b and c are equipped.
    /// </summary>
    public string EquippedItemsString {
        get { return "|top|" + TopEquippedItem + "|pants|" + PantsEquippedItem + "|shoes|" + ShoesEquippedItem; }
    }

    /// <summary>
    /// The sum for each boost type is worked out on the first request and kept in mBoosts until the
    /// items are read again. Later calls return that stored value.
    /// </summary>
    public float GetBoost(BoostType pType){
        float lValue;
        if(!mBoosts.TryGetValue(pType, out lValue)){
            lValue = sumBoost(pType, DatabaseHelper.GetItem(TopEquippedItem).Boosts);
            lValue += sumBoost(pType, DatabaseHelper.GetItem(PantsEquippedItem).Boosts);
            lValue += sumBoost(pType, DatabaseHelper.GetItem(ShoesEquippedItem).Boosts);

            mBoosts.Add(pType, lValue);
        }

        return lValue;
    }

    private float sumBoost(BoostType pType, BoostBase[] boosts){
        float sum = 0;
        for(int i = 0; i < boosts.Length; i++){
            sum += boosts[i].GetBoost(pType);
        }

        return sum;
    }


    private void readDatabase(){
        // The cache must go because the equipped items may have changed since the sums were taken.
        mBoosts.Clear();
        // An empty or missing list is seeded with DatabaseHelper's starting items before being
        // read, so each array is built from a stored value.
        if (string.IsNullOrEmpty(DatabaseDeprecated.Instance.GetString (DatabaseDeprecated.Variable.TOP_ITEMS, string.Empty))) {
            DatabaseDeprecated.Instance.SetString (DatabaseDeprecated.Variable.TOP_ITEMS,  DatabaseHelper.GetInitialTop());
        }

        if (string.IsNullOrEmpty(DatabaseDeprecated.Instance.GetString (DatabaseDeprecated.Variable.PANTS_ITEMS, string.Empty))) {
            DatabaseDeprecated.Instance.SetString (DatabaseDeprecated.Variable.PANTS_ITEMS,  DatabaseHelper.GetInitialPants());
        }

        if (string.IsNullOrEmpty(DatabaseDeprecated.Instance.GetString (DatabaseDeprecated.Variable.SHOES_ITEMS, string.Empty))) {
            DatabaseDeprecated.Instance.SetString (DatabaseDeprecated.Variable.SHOES_ITEMS,  DatabaseHelper.GetInitialShoes());
        }

        mMoney = (int)DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.MONEY, 0f);
        mTopItems = DatabaseDeprecated.Instance.GetString(DatabaseDeprecated.Variable.TOP_ITEMS, string.Empty).Split('|');
        mPantsItems = DatabaseDeprecated.Instance.GetString(DatabaseDeprecated.Variable.PANTS_ITEMS, string.Empty).Split('|');
        mShoesItems = DatabaseDeprecated.Instance.GetString(DatabaseDeprecated.Variable.SHOES_ITEMS, string.Empty).Split('|');

        // With nothing stored, "0|0|0" equips the first item of each list; int.Parse throws if any
        // part is not a whole number.
        string[] lEquippedItems = DatabaseDeprecated.Instance.GetString(DatabaseDeprecated.Variable.EQUIPED_ITEMS, "0|0|0").Split('|');
        mEquippedItems = new int[lEquippedItems.Length];

        for(int i = 0; i < lEquippedItems.Length; i++){
            mEquippedItems [i] = int.Parse(lEquippedItems [i]);
        }
    }

    public void Reset(){

        DatabaseDeprecated.Instance.Reset(DatabaseDeprecated.Variable.TOP_ITEMS);
        DatabaseDeprecated.Instance.Reset(DatabaseDeprecated.Variable.PANTS_ITEMS);
        DatabaseDeprecated.Instance.Reset(DatabaseDeprecated.Variable.SHOES_ITEMS);

        DatabaseDeprecated.Instance.Reset(DatabaseDeprecated.Variable.EQUIPED_ITEMS);

        // MONEY is not among the reset variables, so the balance is kept; any list that comes back
        // empty is seeded again here.
        readDatabase ();
    }

    /// <summary>
    /// Static, so it works only on the stored value; an instance's Money keeps its old value until
    /// its readDatabase runs again.
    /// </summary>
    public static  void AddMoney(int pMoneyAdd){
        // The added 0.1 keeps a stored value just under a whole number from rounding down: 4.9999
        // + 0.1 truncates to 5, not 4.
        int lMoney = (int)(DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.MONEY, 0f) + 0.1f);
        lMoney += pMoneyAdd;

        DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.MONEY, lMoney);
    }

    public void AddTopItem(string item){
        AddItem(DatabaseDeprecated.Variable.TOP_ITEMS, item);
    }

    public void EquipTopItem(string item){
        EquipItem(0, mTopItems, item);
    }

    public void AddPantsItem(string item){
        AddItem(DatabaseDeprecated.Variable.PANTS_ITEMS, item);
    }

    public void EquipPantsItem(string item){
        EquipItem(1, mPantsItems, item);
    }   

    public void AddShoesItem(string item){
        AddItem(DatabaseDeprecated.Variable.SHOES_ITEMS, item);
    }

    public void EquipShoesItem(string item){
        EquipItem(2, mShoesItems, item);
    }

    public void EquipItem(string category, string item){
        switch(category){
            case CATEGORY_TOP:  EquipTopItem(item); break;
            case CATEGORY_PANTS:  EquipPantsItem(item); break;
            // Unknown categories are ignored here, unlike GetEquippedItem, which falls back to
            // shoes.
            case CATEGORY_SHOES: EquipShoesItem(item); break;
        }
    }

    public bool HasItem(string item){
        // Reads the stored strings rather than the cached arrays, so it sees items added by any
        // instance.
        return isInList(DatabaseDeprecated.Variable.TOP_ITEMS, item) ||
               isInList(DatabaseDeprecated.Variable.PANTS_ITEMS, item) ||
               isInList(DatabaseDeprecated.Variable.SHOES_ITEMS, item);
    }

    // Whole names are compared, as one item's name may begin with another's.
    private static bool isInList(DatabaseDeprecated.Variable variable, string item){
        return System.Array.IndexOf(DatabaseDeprecated.Instance.GetString(variable, string.Empty).Split('|'), item) != -1;
    }

    public bool IsItemEquipped(string item){
        return TopEquippedItem == item || ShoesEquippedItem == item || PantsEquippedItem == item;
    }

    private void AddItem(DatabaseDeprecated.Variable variable, string item){
        if(!isInList(variable, item))
        {
            // The new item is joined with a leading '|', then readDatabase rebuilds the arrays
            // from the new string.
            DatabaseDeprecated.Instance.SetString(variable,  DatabaseDeprecated.Instance.GetString(variable, string.Empty) + "|" + item);
            readDatabase();
        }
    }

    /// <summary>
    /// Looks up the item's position i and stores it in slot invIndex. For example, with equipped
    /// [0,2,1], invIndex 1 and the item at i = 3, it writes "0|3|1".
    /// </summary>
    private void EquipItem(int invIndex, string[] invArray, string item){
        for(int i = 0; i < invArray.Length; i++){
            if(invArray[i] == item){
                string  lEquippedItems = string.Empty;

                for(int j = 0; j < mEquippedItems.Length; j++){
                    string lString = mEquippedItems[j].ToString();
                    if(invIndex == j){
                        lString = i.ToString();
                    }
                    // The separator goes only between entries, so the result has no leading '|'.
                    if(lEquippedItems != string.Empty){
                        lEquippedItems += "|";
                    }
                    lEquippedItems += lString;
                }

                DatabaseDeprecated.Instance.SetString(DatabaseDeprecated.Variable.EQUIPED_ITEMS, lEquippedItems);
                readDatabase();
                return;
            }
        }

        // When the item is missing, nothing is stored and the equipped items stay as they were.
        Debug.LogError("EquipItem item not found!");
    }
}
