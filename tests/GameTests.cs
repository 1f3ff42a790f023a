// The game scene's jobs, one test each (shared/PROJECT.md, jobs 7 to 18).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// StartGame takes PlayerPrefs pairs. Setting tutorial to 1 skips the tutorial that the first test
/// plays through, since that test sees the key move from 0 to 1 when the tutorial ends.
/// </summary>
public class GameTests : Play
{
    [Fact]
    public void TutorialPlaysItsStepsEachFrozenUntilNextThenStartsTheGame()
    {
        StartGame();
        string[] stops =
        {
            "Don't Swipe the screen,\nhold the touch & move finger smoothly", "collect this item by touching head",
            "Similar Shapes,\nDon't collect", "Similar Colors,\nDon't collect",
            "Fill this powerbar,\nand get special power", "Complete this challenge to unlock new features"
        };
        foreach (string stop in stops)
        {
            // The wait is capped at 600 frames, which is 10 s at the stub's 60 frames a second,
            // for the next button to appear at each tutorial step.
            for (int frame = 0; frame < 600 && !Shown("nextButton"); frame++)
            {
                PlayerLoop.RunFrame();
            }
            Run("wait 1");
            Assert.Equal(stop, TextOf("tutorialMainText"));
            // Each step freezes the game until the next button is clicked.
            Assert.Equal(0f, Time.timeScale);
            Run("click nextButton");
        }
        // The three tutorial pickups are still in the scene after the last step.
        Assert.Equal(new[] { "starGreen(Clone)", "circleRed(Clone)", "squareBlue(Clone)" }, Object.FindObjectsOfType<MyProperties>().Select(item => item.name));
        Run("wait 0.5");
        Assert.Equal("You're ready,\nLet's go", TextOf("tutorialMainText"));
        // The tutorial key is written only after the closing message has shown for 2 s.
        Assert.Equal(0, PlayerPrefs.GetInt("tutorial"));
        Run("wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
        Assert.Equal(1, PlayerPrefs.GetInt("challengeLevel"));
        Run("wait 3.1");
        // After 3.1 s more, the first wave has added one item to the three tutorial pickups.
        Assert.Equal(4, Object.FindObjectsOfType<MyProperties>().Length);
    }

    [Fact]
    public void FingerSteersTheHeadInsideTheScreenAndTheBodyFollows()
    {
        StartGame(("tutorial", 1));
        Transform head = PlayerControl.playerInstance.transform;
        Run("touch 1080", "wait 2");
        float edge = head.position.x;
        // Touching x = 1080 maps through ScreenToWorldPoint to (1080/1080·2 − 1)·5·1080/1920 =
        // 2.8125, the right screen edge. So the head must stop between 2 and that edge.
        Assert.InRange(edge, 2f, 2.8125f);
        Assert.NotEqual(0f, head.rotation.eulerAngles.z);
        Run("wait 1");
        // The head holds still at the edge, so its position is clamped rather than still chasing
        // the finger.
        Assert.Equal(edge, head.position.x);
        Assert.InRange(BodyPart(1).position.x, edge - 0.2f, edge);
        Assert.InRange(BodyPart(5).position.x, edge - 0.2f, edge);
        Run("release", "wait 0.1");
        float stopped = head.position.x;
        Run("wait 1");
        Assert.Equal(stopped, head.position.x);
        // eulerAngles wraps into 0 to 360, so "level" is checked on both sides of 0.
        Assert.True(head.rotation.eulerAngles.z < 0.1f || head.rotation.eulerAngles.z > 359.9f);
        Run("touch 0", "wait 2");
        // Touching x = 0 maps to −2.8125, and the head stops at exactly the mirror of the right
        // edge.
        Assert.Equal(-edge, head.position.x);
        Run("touch 700", "wait 3");
        // x = 700 maps to (700/1080·2 − 1)·2.8125 ≈ 0.833, which the range brackets.
        Assert.InRange(head.position.x, 0.8f, 0.87f);
    }

    [Fact]
    public void WavesSpawnFromThePoolFallSpinAndAreDestroyedBelowTheScreen()
    {
        StartGame(("tutorial", 1));
        Run("wait 3.1");
        MyProperties item = Assert.Single(Object.FindObjectsOfType<MyProperties>());
        // With the starting pool, only these four indices can be drawn.
        Assert.Contains(item.index, new[] { 0, 9, 7, 14 });
        Assert.Equal(item.name.Replace("(Clone)", string.Empty), item.GetComponent<SpriteRenderer>().sprite.name.Replace("(Clone)", string.Empty));
        Vector3 start = item.transform.position;
        float turn = item.transform.rotation.eulerAngles.z;
        Assert.InRange(start.x, -2.52f, 2.52f);
        Run("wait 1");
        Assert.True(item.transform.position.y < start.y);
        Assert.NotEqual(turn, item.transform.rotation.eulerAngles.z);
        // Camera orthographicSize is 5, so y = −5.8 is below the bottom of the screen.
        item.transform.position = new Vector3(start.x, -5.8f, 0f);
        Run("wait 0.1");
        // This uses == rather than is null, so a destroyed object compares equal to null, as with
        // Unity's Object equality.
        Assert.True(item == null);

        // A larger pool lets later waves draw indices beyond the first four.
        GameControl.instance.poolLength = 16;
        Run("wait 20");
        Assert.Contains(Object.FindObjectsOfType<MyProperties>(), spawned => !new[] { 0, 9, 7, 14 }.Contains(spawned.index));
    }

    [Fact]
    public void PickupThatDiffersIsCollectedAndOneThatSharesKills()
    {
        // highScore starts at 5, so the 10 scored here must replace it when the snake dies.
        StartGame(("tutorial", 1), ("highScore", 5));
        Collect(5);
        Assert.Equal("10", TextOf("scoreText"));
        Assert.Equal("squareGreen(Clone)", PlayerControl.playerInstance.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(("square", "green"), (PlayerControl.playerInstance.headShape, PlayerControl.playerInstance.headColor));
        Assert.Equal(1f, Get<Slider>("powerBar").value);
        Assert.Contains("[speaker] plays collision", Output);
        Collect(6);
        Assert.Equal("Die", Get<Animator>("headAnimation").lastTrigger);
        Assert.Contains("[speaker] plays collisionDie", Output);
        Run("wait 0.5");
        Assert.True(Shown("gameOverText"));
        Assert.False(Shown("head"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("10", TextOf("scoreText"));
        // The record is stored by the time the game-over text shows.
        Assert.Equal(10, PlayerPrefs.GetInt("highScore"));
    }

    [Fact]
    public void TwentiethPickupGivesPowerModeUntilTheBarDrains()
    {
        StartGame(("tutorial", 1));
        float speed = GameControl.instance.scrollSpeed;
        CollectSafely(19);
        Assert.Equal(speed, GameControl.instance.scrollSpeed);
        CollectSafely(1);
        Assert.Equal(200f, GameControl.instance.scrollSpeed);
        Assert.InRange(Get<Slider>("powerBar").value, 19f, 20f);
        // The index is picked by the head's shape.
        Collect(PlayerControl.playerInstance.headShape == "star" ? 10 : 5);
        // 20 earlier pickups plus this one give 210 at 10 points each. That rate matches the 10
        // that one pickup scores in the previous test.
        Assert.Equal("210", TextOf("scoreText"));
        // The bar starts between 19 and 20. It must drain to 0 within 10.3 s, by which time the
        // normal speed is back.
        Run("wait 10.3");
        Assert.Equal(speed, GameControl.instance.scrollSpeed);
        Assert.Equal(0f, Get<Slider>("powerBar").value);
    }

    [Fact]
    public void EveryFiveSecondsSpeedAndPoolLengthRiseUpTo130()
    {
        StartGame(("tutorial", 1));
        Run("wait 10.5");
        // 10.5 s covers two of the five-second rises.
        Assert.Equal(3f, GameControl.instance.scrollSpeed);
        Assert.Equal(6, GameControl.instance.poolLength);
        // Speed is set to the cap, so the next rise must change neither value. That shows the pool
        // length stops growing with it.
        GameControl.instance.scrollSpeed = 130f;
        Run("wait 5.5");
        Assert.Equal(130f, GameControl.instance.scrollSpeed);
        Assert.Equal(6, GameControl.instance.poolLength);
    }

    [Fact]
    public void ChallengeShowsAfterItsWaitPickupsCountItDownAndTheNextStarts()
    {
        StartGame(("tutorial", 1), ("challengeLevel", 6));
        Run("wait 9.8");
        // At 9.8 s the challenge is still hidden. It shows by 10.1 s.
        Assert.Equal(Color.clear, Get<Image>("challengeImage1").color);
        Run("wait 0.3");
        Assert.Equal("x5", TextOf("challengeText1"));
        Assert.Equal("all(Clone)", SpriteOf("challengeImage1"));
        Assert.Equal("Collect any item", TextUnder(GameControl.instance.gameOverText, "challengeDesText1"));
        // Each of four pickups counts the challenge down by one, from x5 to x1.
        CollectSafely(4);
        Assert.Equal("x1", TextOf("challengeText1"));
        CollectSafely(1);
        Assert.Equal("Challenge 6 complete", TextOf("challengeHelperText"));
        Assert.Equal(7, PlayerPrefs.GetInt("challengeLevel"));
        Assert.Equal(Color.clear, Get<Image>("challengeImage1").color);
        // The next level's challenge appears after another wait of about 10 s, asking for two.
        Run("wait 10.1");
        Assert.Equal("x2", TextOf("challengeText1"));
    }

    [Fact]
    public void PauseFreezesTheGameAndResumeCountsDownBeforePlay()
    {
        StartGame(("tutorial", 1));
        Run("key escape");
        Assert.True(Shown("window"));
        Assert.False(Shown("pauseButton"));
        Assert.Equal(0f, Time.timeScale);
        Run("click resumeButton");
        Assert.False(Shown("window"));
        // The countdown runs while timeScale is 0. In the stub, Time.clock and deltaTime stand
        // still then, so the countdown can only follow unscaled time.
        Assert.Equal("3", TextOf("helperText"));
        // 1.05 s steps just past each one-second mark, since waits advance in frames of 1/60 s.
        Run("wait 1.05");
        Assert.Equal("2", TextOf("helperText"));
        Run("wait 1");
        Assert.Equal("1", TextOf("helperText"));
        Assert.Equal(0f, Time.timeScale);
        Run("wait 1.05");
        Assert.Equal(string.Empty, TextOf("helperText"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("pauseButton"));
        // Going to the background must open the pause window on its own.
        Run("background");
        Assert.True(Shown("window"));
        // The pause button works again once the countdown has ended.
        Run("click resumeButton", "wait 3.1", "click pauseButton");
        Assert.True(Shown("window"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void RestartStoresARecordAndReloadsMenuButtonGoesToTheMenu()
    {
        StartGame(("tutorial", 1));
        Collect(5);
        Run("key escape", "click restartButton", "wait 0.1");
        Assert.Equal(10, PlayerPrefs.GetInt("highScore"));
        Assert.Equal("0", TextOf("scoreText"));
        Assert.Equal(1f, Time.timeScale);
        // A pickup that kills at once leaves the score at 0. So the record of 10 must stay.
        Collect(0);
        Run("wait 0.5");
        Assert.Equal(10, PlayerPrefs.GetInt("highScore"));
        // The record reaches the menu through a second restart and the menu button.
        Run("click continueButton", "wait 0.1", "click startButton", "wait 0.1", "key escape", "click menuButton", "wait 0.1");
        Assert.Equal("10", TextOf("highScoreNumber"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ContinueWithNoNewSkinGoesToTheMenuWithTheNewHighScore()
    {
        StartGame(("tutorial", 1));
        CollectSafely(1);
        Collect(5);
        Run("wait 0.5", "click continueButton", "wait 0.1");
        Assert.True(Shown("menuComponent"));
        Assert.Equal("10", TextOf("highScoreNumber"));
        Assert.Equal(5, PlayerPrefs.GetInt("openedSkin"));
    }

    [Fact]
    public void RewardedVideoRevivesTheSnakeOnceARun()
    {
        StartGame(("tutorial", 1));
        CollectSafely(1);
        Collect(5);
        // The button name is used as the scene spells it.
        Run("wait 0.5", "click videAdButton");
        Assert.Contains("[ad] rewardedVideo", Output);
        Assert.False(Shown("gameOverText"));
        Assert.True(Shown("head"));
        Assert.Equal("3", TextOf("helperText"));
        Run("wait 1", "click pauseButton", "wait 2.1");
        Assert.True(Shown("window"));
        Assert.Equal(0f, Time.timeScale);
        Run("click resumeButton", "wait 3.1");
        Assert.Equal(1f, Time.timeScale);
        // After a revive, every body part is back to white.
        Assert.All(Enumerable.Range(1, 5), i => Assert.Equal(Color.white, BodyPart(i).GetComponent<SpriteRenderer>().color));
        Run("touch 1080", "wait 1", "release");
        // Steering still works after a revive.
        Assert.True(PlayerControl.playerInstance.transform.position.x > 2f);
        Collect(10);
        Assert.Equal("20", TextOf("scoreText"));
        Collect(10);
        Run("wait 0.5");
        // A second death in the same run no longer offers the video button.
        Assert.True(Shown("gameOverText"));
        Assert.False(Shown("videAdButton"));
    }

    [Fact]
    public void ActiveSkinBuildsTheBodyAndTailSkinsTakeThePickupsColours()
    {
        Color green = new Color(83f / 255f, 246f / 255f, 100f / 255f, 1f);
        Color red = new Color(1f, 100f / 255f, 100f / 255f, 1f);
        StartGame(("tutorial", 1), ("activatedSkin", 3));
        // Skin 3 gives two body0 parts followed by three body2 parts.
        Assert.Equal(new[] { "body0(Clone)", "body0(Clone)", "body2(Clone)", "body2(Clone)", "body2(Clone)" }, BodyNames());
        Collect(5);
        // Only the body2 parts take the green of the pickup.
        Assert.Equal(new[] { Color.white, Color.white, green, green, green }, Enumerable.Range(1, 5).Select(i => BodyPart(i).GetComponent<SpriteRenderer>().color));

        // StartGame is called again inside the same test, with only activatedSkin set. From the
        // earlier asserts, the tutorial key written by the first start still holds.
        StartGame(("activatedSkin", 4));
        Collect(5);
        Collect(10);
        // Under skin 4, each colour appears to land on a different tail part. The first pickup's
        // green is on part 4, the second's red is on part 3, and part 5 stays white.
        Assert.Equal(new[] { Color.white, Color.white, red, green, Color.white }, Enumerable.Range(1, 5).Select(i => BodyPart(i).GetComponent<SpriteRenderer>().color));

        StartGame(("activatedSkin", 1));
        // Skin 1 builds all five parts from body1.
        Assert.Equal(Enumerable.Repeat("body1(Clone)", 5), BodyNames());
    }
}
