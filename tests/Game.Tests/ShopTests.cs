/*
 * Buys items in the shop and through the menu's shop offer, and spends skill points, checking the
 * stored money, inventory and worn materials. SetUpProfile marks the character set and mission
 * index 2 done, and sets the money before ReachMain, so the shop opens with that credit. Prices
 * and balances are read back from PlayerInventory and the database after a short wait.
 */
using UnityEngine;
using Xunit;

public class ShopTests : MenuTest
{
    /// <summary>A profile past mission 3 (items and shop open) with that much money.</summary>
    private static void SetUpProfile(float pMoney)
    {
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET, true);
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_MISSION_DONE_2, true);
        DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.MONEY, pMoney);
    }

    [Fact]
    public void TheShopSellsATopAndRefusesWithoutMoney()
    {
        SetUpProfile(100f);
        ReachMain();
        Click("Play");
        Click("Shop");
        Assert.True(IsDrawn("Credit: 100$"), GUI.Describe());

        // A 15$ top leaves 100 − 15 = 85.
        Click("buy\n15$");
        Engine.Wait(0.1f);
        Assert.True(IsDrawn("Credit: 85$"), GUI.Describe());
        PlayerInventory inventory = new PlayerInventory();
        // The bought top joins the owned list, is equipped, and its material is worn.
        Assert.Equal(new[] { "female_top-1_blue", "female_top-1_pink" }, inventory.TopItems);
        Assert.Equal("female_top-1_pink", inventory.TopEquippedItem);
        Assert.Contains("female_top-1_pink", Worn);

        // A 99$ item costs more than the 85 left, so it is refused and the money is unchanged.
        Click("99$");
        Assert.True(IsDrawn("Not enough money\n\n\n:("), GUI.Describe());
        Assert.Equal(85, new PlayerInventory().Money);
    }

    [Fact]
    public void AnItemIsSoldThoughTheNameOfAnOwnedOneBeginsWithItsName()
    {
        SetUpProfile(120f);
        // The pipe-separated list marks as owned a name that begins with the 99$ pants' name but
        // is a different item.
        DatabaseDeprecated.Instance.SetString(DatabaseDeprecated.Variable.PANTS_ITEMS, "female_pants-1_dark|female_pants-2_black2");
        ReachMain();
        Click("Play");
        Click("Shop");
        Click("Pants");
        Click("buy\n99$");
        Engine.Wait(0.1f);
        // The purchase goes through and is equipped: 120 − 99 = 21.
        Assert.Equal("female_pants-2_black", new PlayerInventory().PantsEquippedItem);
        Assert.Equal(21, new PlayerInventory().Money);
    }

    [Fact]
    public void TheMenuOffersTheBestAffordableItemOnItsReturnToPlay()
    {
        SetUpProfile(120f);
        ReachMain();
        Click("Play");
        // Back from a level the menu opens on the Play window.
        GUIMainMenu.Instance.LoadLevel("Menu");
        ReachMenu();
        Assert.True(IsDrawn("SHOP OFFER"), GUI.Describe());
        // With 120 of money, the offer is the 99 item.
        Assert.True(IsDrawn("99"), GUI.Describe());

        Click("Buy         $");
        Engine.Wait(0.1f);
        Assert.Equal("female_top-2_green", new PlayerInventory().TopEquippedItem);
        Assert.Equal(21, new PlayerInventory().Money);
    }

    [Fact]
    public void SkillPointsAreSpentAndRedistributed()
    {
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET, true);
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_MISSION_DONE_1, true);
        // 0.2 stored shows as 2 skill points, so each point is 0.1 in storage.
        DatabaseDeprecated.Instance.SetFloat(DatabaseDeprecated.Variable.SKILL_POINTS, 0.2f);
        ReachMain();
        Click("Play");
        Assert.True(IsDrawn("+2sp"), GUI.Describe());
        Click("Skill & Style");
        Assert.True(IsDrawn("Skill Points Left: 2"), GUI.Describe());

        // The first "+" is Jump Power; Back stays off until all points are spent.
        ClickAt("Button", "+", 0);
        Assert.True(IsDrawn("Skill Points Left: 1"), GUI.Describe());
        // Back does nothing while a point is left.
        Click("Back");
        Assert.True(IsDrawn("Skill Points Left: 1"));
        ClickAt("Button", "+", 0);
        // Two "+" on Jump Power store 0.2.
        Assert.Equal(0.2f, DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.JUMP_POWER, 0f), 3);

        Click("Redistribute Points");
        Assert.True(IsDrawn("Skill Points Left: 2"), GUI.Describe());
        // The default of 1 makes the check fail if the value is missing rather than reset to 0.
        Assert.Equal(0f, DatabaseDeprecated.Instance.GetFloat(DatabaseDeprecated.Variable.JUMP_POWER, 1f));
    }
}
