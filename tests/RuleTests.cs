// The rules that the jobs rest on: challenge counting and choice, the pickup rule, skin tiers and
// the Escape pause.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests the game rules behind the menu jobs by reading the challenge images and texts that
/// GameControl shows and then feeding items straight into GameControl.ChallengeObject. Definition
/// turns a shown sprite into an index. Matches and ItemFor then pick items that count for one
/// challenge key and, where possible, not for the other. Other tests check the pickup test on the
/// pool's item prefabs, the skin unlocked on continue at each challenge level, and that Escape does
/// not pause during the tutorial.
/// </summary>
public class RuleTests : Play
{
    /// <summary>
    /// Together with colors, the order fixes each item index as shape * 4 + colour; for example,
    /// item 5 is shape 1 and colour 1, so square and green.
    /// </summary>
    private static readonly string[] shapes = { "circle", "square", "star", "triangle" };
    private static readonly string[] colors = { "blue", "green", "red", "yellow" };

    /// <summary>
    /// A challenge image's index in GameControl's list: items 0-15, shapes 16-19, colours 20-23, all 24.
    /// </summary>
    private static int Definition(string image)
    {
        // Spawned sprites can carry a (Clone) suffix, which would spoil the prefix and suffix
        // tests below.
        string name = SpriteOf(image).Replace("(Clone)", string.Empty);
        int shape = System.Array.FindIndex(shapes, name.StartsWith);
        // Colour suffixes are matched capitalised, so a name such as starRed gives shape 2 and
        // colour 2, which is item 10.
        int color = System.Array.FindIndex(colors, c => name.EndsWith(char.ToUpper(c[0]) + c.Substring(1)));
        // A name with no shape prefix is read as a colour sprite named with a trailing Color,
        // giving 20 plus the colour index. A shape with no colour suffix gives 16 plus the shape
        // index.
        return name == "all" ? 24 : shape < 0 ? 20 + System.Array.IndexOf(colors, name.Replace("Color", string.Empty))
            : color < 0 ? 16 + shape : shape * 4 + color;
    }

    private static bool Matches(int item, int definition)
    {
        // Item definitions need the exact item, shape definitions compare item / 4, colour
        // definitions compare item % 4, and 24 accepts any item. For example, item 6 matches
        // definition 17, because 6 / 4 = 1 = 17 - 16.
        return definition < 16 ? item == definition : definition < 20 ? item / 4 == definition - 16
            : definition < 24 ? item % 4 == definition - 20 : definition == 24;
    }

    /// <summary>
    /// An item that counts for one definition and, where it can, not for the other.
    /// </summary>
    private static int ItemFor(int definition, int other)
    {
        // False sorts before true, so items that miss the other definition come first. If every
        // match also fits the other, one is still returned. When other is -1, no item matches it,
        // so the order stays plain.
        return Enumerable.Range(0, 16).Where(item => Matches(item, definition)).OrderBy(item => Matches(item, other)).First();
    }

    private static bool Complete()
    {
        return TextOf("challengeHelperText").EndsWith("complete");
    }

    private static string Kind(string image)
    {
        // A clear image marks an empty slot; it is checked first so that the sprite of an empty
        // slot is never read.
        if (Get<Image>(image).color == Color.clear)
        {
            return "none";
        }
        int definition = Definition(image);
        return definition < 16 ? "item" : definition < 20 ? "shape" : definition < 24 ? "color" : "all";
    }

    /// <summary>
    /// Each case gives a level, the seconds before the first challenge appears, and '|'-separated
    /// patterns of kind 1, kind 2 and the first count text, any one of which is accepted.
    /// </summary>
    [Theory]
    [InlineData(1, 10, "shape none x3")]
    [InlineData(2, 10, "color none x3")]
    [InlineData(3, 10, "shape shape x2")]
    [InlineData(4, 10, "item none x3")]
    [InlineData(5, 10, "shape shape ")]
    [InlineData(6, 10, "all none x5")]
    [InlineData(7, 10, "shape color x2")]
    [InlineData(8, 10, "item color ")]
    [InlineData(9, 10, "item item x2")]
    [InlineData(10, 10, "item item ")]
    [InlineData(25, 25, "shape none x5|color none x5|all none x7")]
    [InlineData(60, 50, "item item x8|item item ")]
    public void NewChallengeWaitsAndPicksItsTypeAndCountByLevel(int level, float wait, string expected)
    {
        StartGame(("tutorial", 1), ("challengeLevel", level));
        // The wait stops 0.3 s early, so the slot must still be empty. Invariant culture keeps the
        // decimal point as '.', as in "wait 9.7".
        Run("wait " + (wait - 0.3f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.Equal(Color.clear, Get<Image>("challengeImage1").color);
        Run("wait 0.3");
        Assert.Contains(Kind("challengeImage1") + " " + Kind("challengeImage2") + " " + TextOf("challengeText1"), expected.Split('|'));
        // The arrow is shown exactly when the first count text is empty, as in the sequence cases
        // such as "shape shape ".
        Assert.Equal(TextOf("challengeText1") == string.Empty, Shown("challengeArrow"));
    }

    [Fact]
    public void SingleKeyChallengeCountsOnlyItsShape()
    {
        StartGame(("tutorial", 1));
        Run("wait 10.1");
        int shape = Definition("challengeImage1") - 16;
        // Item (shape + 1) % 4 * 4 has a different shape, so the count stays at x3.
        GameControl.instance.ChallengeObject((shape + 1) % 4 * 4);
        Assert.Equal("x3", TextOf("challengeText1"));
        GameControl.instance.ChallengeObject(shape * 4 + 1);
        GameControl.instance.ChallengeObject(shape * 4 + 2);
        Assert.Equal("x1", TextOf("challengeText1"));
        Assert.False(Complete());
        // Three items of the key shape, each with a different colour, bring x3 to zero, which
        // completes challenge 1 and stores level 2.
        GameControl.instance.ChallengeObject(shape * 4 + 3);
        Assert.Equal("Challenge 1 complete", TextOf("challengeHelperText"));
        Assert.Equal(2, PlayerPrefs.GetInt("challengeLevel"));
    }

    [Fact]
    public void TwoKeyChallengeHoldsAFinishedKeyAtZeroUntilBothAreDone()
    {
        StartGame(("tutorial", 1), ("challengeLevel", 3));
        Run("wait 10.1");
        int first = Definition("challengeImage1");
        int second = Definition("challengeImage2");
        for (int i = 0; i < 3; i++)
        {
            // The third item for the first key leaves it at x0 instead of going lower, and the
            // second key stays at x2.
            GameControl.instance.ChallengeObject(ItemFor(first, second));
        }
        Assert.Equal(new[] { "x0", "x2" }, new[] { TextOf("challengeText1"), TextOf("challengeText2") });
        GameControl.instance.ChallengeObject(ItemFor(second, first));
        Assert.False(Complete());
        GameControl.instance.ChallengeObject(ItemFor(second, first));
        Assert.True(Complete());
    }

    [Fact]
    public void SequenceChallengeNeedsTheSecondRightAfterTheFirst()
    {
        StartGame(("tutorial", 1), ("challengeLevel", 5));
        Run("wait 10.1");
        int first = Definition("challengeImage1") - 16;
        int second = Definition("challengeImage2") - 16;
        int other = Enumerable.Range(0, 4).First(shape => shape != first && shape != second);
        // None of these completes the challenge, not even second directly after other or second
        // before first.
        foreach (int shape in new[] { second, first, other, second, first, first })
        {
            GameControl.instance.ChallengeObject(shape * 4);
            Assert.False(Complete());
        }
        // Second directly after first completes the sequence.
        GameControl.instance.ChallengeObject(second * 4);
        Assert.Equal("Challenge 5 complete", TextOf("challengeHelperText"));
        Assert.False(Shown("challengeArrow"));
    }

    [Fact]
    public void ARunCompletesAtMostFiveChallenges()
    {
        StartGame(("tutorial", 1), ("challengeLevel", 6));
        for (int level = 6; level <= 10; level++)
        {
            Run("wait 10.1");
            int first = Definition("challengeImage1");
            // A clear second slot gives -1, which ItemFor treats as matching nothing.
            int second = Get<Image>("challengeImage2").color == Color.clear ? -1 : Definition("challengeImage2");
            // Eight rounds are enough for the largest count these levels give.
            for (int i = 0; i < 8 && !Complete(); i++)
            {
                GameControl.instance.ChallengeObject(ItemFor(first, second));
                if (second >= 0 && !Complete())
                {
                    GameControl.instance.ChallengeObject(ItemFor(second, first));
                }
            }
            Assert.Equal("Challenge " + level + " complete", TextOf("challengeHelperText"));
        }
        // After five completions the game-over text announces the next challenge for the next run.
        Assert.Equal("New Challenge in next run", TextUnder(GameControl.instance.gameOverText, "challengeDesText1"));
        // Even a long wait brings no sixth challenge, and the level stops at 11.
        Run("wait 60");
        Assert.Equal(Color.clear, Get<Image>("challengeImage1").color);
        Assert.Equal(11, PlayerPrefs.GetInt("challengeLevel"));
    }

    [Fact]
    public void AnItemIsCollectableOnlyWhenItsShapeAndColourBothDifferFromTheHead()
    {
        StartGame(("tutorial", 1));
        GameObject[] items = Get<ObstaclePool>("ObstaclePool").columnPrefabs;
        // Items 1 and 4 each share one of item 0's two attributes, and item 5 shares neither; only
        // item 5 passes.
        Assert.Equal(new[] { false, false, false, true }, new[] { 0, 1, 4, 5 }.Select(i => items[i].GetComponent<MyProperties>().Collision()));
    }

    [Theory]
    [InlineData(81, 4, 5, "skin5")]
    [InlineData(80, 3, 4, "skin4")]
    [InlineData(25, 2, 3, "skin3")]
    [InlineData(24, 1, 2, "skin2")]
    [InlineData(60, 4, 4, null)]
    [InlineData(10, 1, 1, null)]
    public void ContinueUnlocksTheHighestTierReachedAndNotYetOpen(int level, int opened, int nowOpened, string sprite)
    {
        // Each case gives the level, the openedSkin before and after, and the skin sprite
        // expected, or null where nothing unlocks. Level 24 reaches tier 2 but 25 reaches tier 3,
        // and 80 reaches tier 4 but 81 reaches tier 5.
        StartGame(("tutorial", 1), ("challengeLevel", level), ("openedSkin", opened));
        // Item 0 fails the pickup test above, so dropping it on the head ends the run and leads to
        // continueButton.
        Collect(0);
        Run("wait 0.5", "click continueButton");
        Assert.Equal(nowOpened, PlayerPrefs.GetInt("openedSkin"));
        if (sprite != null)
        {
            Assert.False(Shown("gameOverText"));
            // The unlock panel replaces the game-over text and shows skinN, where N is the new
            // openedSkin.
            Assert.Equal(sprite, SpriteOf("newSkinImage"));
            Run("click okButton");
        }
        Run("wait 0.1");
        Assert.True(Shown("menuComponent"));
    }

    [Fact]
    public void EscapePausesOnlyOnceTheTutorialFlagIsSet()
    {
        // With no stored tutorial flag the tutorial runs, and during it Escape neither opens the
        // pause window nor stops time.
        StartGame();
        Run("key escape");
        Assert.False(Shown("window"));
        Assert.Equal(1f, Time.timeScale);
    }
}
