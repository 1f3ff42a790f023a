// The menu scene's jobs, one test each (shared/PROJECT.md, jobs 1 to 6).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the menu scene through the program's command runner and checks each menu control by what
/// it stores in PlayerPrefs and what it shows, hides, labels or draws. Each test begins with
/// StartMenu, which may write PlayerPrefs keys before the program starts. Several tests go from the
/// menu into a game and back, so they also check that a menu setting reaches the game scene.
/// Commands run in the order given, and each one acts on the scene that the previous commands left
/// behind.
/// </summary>
public class MenuTests : Play
{
    [Fact]
    public void MenuStartSeedsTheDefaultsAndShowsWhatIsStored()
    {
        StartMenu();
        // After a start with no stored keys, the five keys must read music 1, audio 1, tutorial 0,
        // openedSkin 5 and activatedSkin 0, in that order.
        Assert.Equal(new[] { 1, 1, 0, 5, 0 }, new[] { "music", "audio", "tutorial", "openedSkin", "activatedSkin" }.Select(PlayerPrefs.GetInt));
        // GetInt also returns 0 for a missing key, so this checks that tutorial was actually
        // written rather than left absent.
        Assert.True(PlayerPrefs.HasKey("tutorial"));
        Assert.Equal("0", TextOf("highScoreNumber"));
        Assert.Equal("Challenge Level 1", TextOf("challengeLevelText"));
        Assert.Equal(new[] { "audioOn", "musicOn" }, new[] { SpriteOf("audioButton"), SpriteOf("musicButton") });
        Run("click shopButton");
        // With the seeded openedSkin of 5, all five shop entries skin0 to skin4 exist.
        Assert.All(Enumerable.Range(0, 5), i => Assert.True(Shown("skin" + i)));
        Assert.Equal("Activated", TextOf("skin0Text"));

        // The second start in the same test keeps the prefs file, so these keys are written over
        // the values seeded by the first start.
        StartMenu(("highScore", 40), ("challengeLevel", 3), ("audio", 0), ("music", 0), ("openedSkin", 2), ("activatedSkin", 1));
        Assert.Equal("40", TextOf("highScoreNumber"));
        Assert.Equal("Challenge Level 3", TextOf("challengeLevelText"));
        Assert.Equal(new[] { "audioOff", "musicOff" }, new[] { SpriteOf("audioButton"), SpriteOf("musicButton") });
        Run("click shopButton");
        // With openedSkin 2, only the first two shop entries exist.
        Assert.Equal(new[] { true, true, false, false, false }, Enumerable.Range(0, 5).Select(i => Shown("skin" + i)));
        Assert.Equal("Activated", TextOf("skin1Text"));
    }

    [Fact]
    public void StartButtonShowsLoadingAndLoadsTheGame()
    {
        StartMenu();
        Run("click startButton");
        Assert.True(Shown("loadingComponent"));
        // The menu is hidden as soon as the click runs, before any time passes.
        Assert.False(Shown("menuComponent"));
        Run("wait 0.1");
        // Output holds everything the program wrote to standard output, so this checks that the
        // main scene was loaded.
        Assert.Contains("scene main", Output);
        Assert.True(Shown("GameControl"));
        Assert.False(Shown("MenuControl"));
    }

    [Fact]
    public void ShopActivatesOnlyTheChosenSkinAndTheNextGameBuildsIt()
    {
        StartMenu();
        Run("click shopButton");
        Assert.True(Shown("shopPanel"));
        Assert.False(Shown("menuComponent"));
        Run("click skin2");
        // Only the clicked entry reads Activated, and each other entry reads Select.
        Assert.Equal(new[] { "Select", "Select", "Activated", "Select", "Select" }, Enumerable.Range(0, 5).Select(i => TextOf("skin" + i + "Text")));
        Assert.Equal(2, PlayerPrefs.GetInt("activatedSkin"));
        Run("click backButton", "click startButton", "wait 0.1");
        // BodyNames skips child 0 of Snake, so this checks that all five other parts were built
        // from the body2 prefab.
        Assert.Equal(Enumerable.Repeat("body2(Clone)", 5), BodyNames());
    }

    [Fact]
    public void SettingsShowTheTutorialFlagInvertedAndOkStoresIt()
    {
        StartMenu(("tutorial", 1));
        Run("click settingButton");
        Assert.True(Shown("settingComponent"));
        // The toggle shows the inverse of the stored flag: a stored 1 shows as off.
        Assert.False(Get<Toggle>("tutorialToggle").isOn);
        Run("toggle tutorialToggle", "click okButton");
        Assert.Equal(0, PlayerPrefs.GetInt("tutorial"));
        Assert.True(Shown("menuComponent"));
        Assert.False(Shown("settingComponent"));
        Run("click settingButton");
        Assert.True(Get<Toggle>("tutorialToggle").isOn);
        Run("click okButton", "click startButton", "wait 2");
        // With tutorial stored as 0, the next game shows the tutorial text.
        Assert.Equal("Touch & Move your finger to move", TextOf("tutorialMainText"));
    }

    [Fact]
    public void SoundButtonsFlipTheirSpriteAndFlagAndTheGameObeysThem()
    {
        // A stored tutorial value of 1 skips the tutorial, so items can be collected at once.
        StartGame(("tutorial", 1));
        // Item 5 is one that RuleTests finds collectable against the head.
        Collect(5);
        Assert.Contains("[speaker] plays music", Output);
        Assert.Contains("[speaker] plays collision", Output);
        // Escape pauses the game, menuButton goes back to the menu, and one click on each sound
        // button turns it off.
        Run("key escape", "click menuButton", "wait 0.1", "click audioButton", "click musicButton");
        Assert.Equal(new[] { "audioOff", "musicOff" }, new[] { SpriteOf("audioButton"), SpriteOf("musicButton") });
        Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("audio"), PlayerPrefs.GetInt("music") });
        // Only output written after this point is checked, so the music and collision lines from
        // the first game do not count.
        int heard = Output.Length;
        Run("click startButton", "wait 0.1");
        Collect(5);
        // The score shows that the pickup happened, so the missing speaker lines come from the
        // flags and not from a missed pickup.
        Assert.Equal("10", TextOf("scoreText"));
        Assert.DoesNotContain("[speaker] plays", Output.Substring(heard));
        Run("key escape", "click menuButton", "wait 0.1", "click audioButton");
        Assert.Equal("audioOn", SpriteOf("audioButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("audio"));
    }

    [Fact]
    public void BackOrEscapeReturnsToTheMenuAndEscapeOrExitQuits()
    {
        StartMenu();
        // Escape from the shop or from the settings returns to the menu instead of quitting.
        Run("click shopButton", "key escape");
        Assert.True(Shown("menuComponent"));
        Assert.False(Shown("shopPanel"));
        Run("click settingButton", "key escape");
        Assert.True(Shown("menuComponent"));
        Assert.False(Shown("settingComponent"));
        Run("click shopButton", "click backButton");
        Assert.True(Shown("menuComponent"));
        Assert.False(Application.isQuitting);
        // Escape on the menu itself quits.
        Run("key escape");
        Assert.True(Application.isQuitting);
        // The flag stays set, so it is cleared here; otherwise the next check could not tell
        // whether exitButton set it.
        Application.isQuitting = false;
        Run("click exitButton");
        Assert.True(Application.isQuitting);
    }
}
