using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests : MenuTest
{
    [Fact]
    public void TheMainWindowCustomizesTheCharacter()
    {
        ReachMain();
        Assert.Contains("female_hair-1_brown", Worn);

        // The rows of "<" ">": gender, head, eyes, hair, and the rotation at the bottom.
        ClickAt("Button", ">", 3);
        Engine.Wait(0.1f);
        Assert.Equal("female|eyes|female_eyes_brown|face|female_face-1|hair|female_hair-1_black", DatabaseDeprecated.Instance.CharacterGeneratorConfigString);
        Assert.Contains("female_hair-1_black", Worn);
        // Back past the first hair to the last one.
        ClickAt("Button", "<", 3);
        ClickAt("Button", "<", 3);
        Engine.Wait(0.1f);
        Assert.Contains("female_hair-2_blond", Worn);

        // A gender change gives the other gender's looks and first items.
        ClickAt("Button", ">", 0);
        Engine.Wait(0.1f);
        Assert.Equal(DatabaseDeprecated.DEFAULT_CHARACTER_GENERATOR_CONFIG_STRING_MALE, DatabaseDeprecated.Instance.CharacterGeneratorConfigString);
        Assert.Equal(new[] { "male_eyes_brown", "male_face-1", "male_hair-1_brown", "male_top-1_blue", "male_pants-1_dark", "male_shoes-1_black" }, Worn);
        Assert.True(Character.animation.IsPlaying("idle1"));

        // Rotation ">" turns the character by 20 degrees.
        ClickAt("Button", ">", 4);
        Assert.Equal(340f, Character.transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void ItemsEquipsAnOwnedTop()
    {
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET, true);
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_MISSION_DONE_2, true);
        new PlayerInventory().AddTopItem("female_top-1_pink");
        ReachMain();
        Click("Play");
        Click("Items");

        Click("female_top-1_blue");
        Click("female_top-1_pink");
        Engine.Wait(0.1f);
        Assert.Equal("female_top-1_pink", new PlayerInventory().TopEquippedItem);
        Assert.Contains("female_top-1_pink", Worn);
        Assert.True(Character.animation.IsPlaying("item_shirt"));

        // Only one pair of pants is owned.
        Click("female_pants-1_dark");
        Assert.True(IsDrawn("You have no items"), GUI.Describe());
    }
}
