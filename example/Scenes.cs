// Builds the game's two scenes, "menu" and "main", in code, as Unity loads them from its scene
// files: only the objects and fields that the scripts use. Art is blank sprites that carry the
// names the scripts ask for.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Both arrays have four entries, so index / 4 and index % 4 each pick a valid entry for every
    /// index from 0 to 15. The 16 items therefore cover each shape and colour pair once.
    /// </summary>
    private static readonly string[] shapes = { "circle", "square", "star", "triangle" };
    private static readonly string[] colors = { "blue", "green", "red", "yellow" };

    /// <summary>
    /// Hands each builder to SceneManager under the name that LoadScene is later given.
    /// Program.Start calls this before loading "menu".
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene("menu", MenuScene);
        SceneManager.AddScene("main", MainScene);
    }

    /// <summary>
    /// Non-public fields of MenuControl are filled through Set, as the scene file would fill them.
    /// Buttons instead get their handlers as onClick listeners, so Program's click command runs the
    /// same MenuControl method a tap would.
    /// </summary>
    private static void MenuScene()
    {
        Console.WriteLine("scene menu");
        Make("Main Camera", null).AddComponent<Camera>();
        MenuControl menu = Make("MenuControl", null).AddComponent<MenuControl>();

        Transform menuComponent = Make("menuComponent", null).transform;
        Set(menu, "menuComponent", menuComponent.gameObject);
        // MakeText's default leaves both texts empty until a script writes them.
        Set(menu, "highScoreNumber", MakeText("highScoreNumber", menuComponent));
        Set(menu, "challengeLevelText", MakeText("challengeLevelText", menuComponent));
        MakeButton("startButton", menuComponent, menu.StartGame);
        MakeButton("shopButton", menuComponent, menu.OpneShopPanel);
        MakeButton("settingButton", menuComponent, menu.OpenSetting);
        MakeButton("exitButton", menuComponent, menu.ExitGame);
        // The two sound buttons also carry an Image, which Show prints once it holds a sprite.
        // Unlike the other menu buttons, they are stored in fields as well as wired to their
        // handlers.
        Button audioButton = MakeButton("audioButton", menuComponent, menu.AudioButtonClick);
        audioButton.gameObject.AddComponent<Image>();
        Set(menu, "audioButton", audioButton);
        Button musicButton = MakeButton("musicButton", menuComponent, menu.MusicButtonClick);
        musicButton.gameObject.AddComponent<Image>();
        Set(menu, "musicButton", musicButton);
        Set(menu, "audioButtonImage", Sprites("audioOn", "audioOff", "musicOn", "musicOff"));

        // Starts inactive, and GameObject.Find here skips inactive objects. So "click backButton"
        // or a skin button answers "unknown command or name" until shopPanel is shown.
        Transform shopPanel = Make("shopPanel", null, false).transform;
        Set(menu, "shopPanel", shopPanel.gameObject);
        Button[] skinButtons = new Button[5];
        for (int i = 0; i < skinButtons.Length; i++)
        {
            // A null handler makes MakeButton add no listener here. Each skin button gets a child
            // text, "skin0Text" to "skin4Text", reading "Select".
            skinButtons[i] = MakeButton("skin" + i, shopPanel, null, false);
            MakeText("skin" + i + "Text", skinButtons[i].transform, "Select");
        }
        Set(menu, "skinButtons", skinButtons);
        MakeButton("backButton", shopPanel, menu.BackToMenu);

        // Inactive as well, so tutorialToggle and okButton answer toggle and click only while this
        // panel is shown.
        Transform settingComponent = Make("settingComponent", null, false).transform;
        Set(menu, "settingComponent", settingComponent.gameObject);
        Set(menu, "tutorialToggle", Make("tutorialToggle", settingComponent).AddComponent<Toggle>());
        MakeButton("okButton", settingComponent, menu.SettingOKButton);

        // Only the GameObject goes into the field; the text "Loading" is set here and the object
        // starts hidden.
        Set(menu, "loadingComponent", MakeText("loadingComponent", null, "Loading", false).gameObject);
    }

    private static void MainScene()
    {
        Console.WriteLine("scene main");
        Make("Main Camera", null).AddComponent<Camera>();
        // One atlas serves GameControl, PlayerControl and ObstaclePool, set below as mainAtlas,
        // mainAtlas and mAtlas.
        SpriteAtlas atlas = Atlas();

        // Sits below the screen, so what falls out enters its trigger.
        GameObject gameControlObject = Make("GameControl", null);
        // The 20 by 1 box spans x from -10 to 10 and y from -7 to -6. With the stub's box test, an
        // item collider of 0.5 overlaps it while the item's centre is within 0.75 of -6.5 in y
        // (from -7.25 to -5.75) and within 10.25 of 0 in x.
        gameControlObject.transform.position = new Vector3(0f, -6.5f, 0f);
        GameControl game = gameControlObject.AddComponent<GameControl>();
        gameControlObject.AddComponent<AudioSource>().clip = new AudioClip("music");
        gameControlObject.AddComponent<Collider2D>().size = new Vector2(20f, 1f);
        // Public fields of GameControl are assigned directly and non-public ones through Set,
        // since Set finds only non-public fields.
        game.scoreText = MakeText("scoreText", null);
        game.helperText = MakeText("helperText", null);
        game.tutorialMainText = MakeText("tutorialMainText", null);
        game.pauseButton = MakeButton("pauseButton", null, game.PauseGame).gameObject;
        // window starts inactive, so resumeButton, restartButton and menuButton under it can be
        // clicked only once it is shown. pauseButton is a root object and can be clicked from the
        // start.
        game.window = Make("window", null, false);
        game.resumeButton = MakeButton("resumeButton", game.window.transform, game.ResumeGame).gameObject;
        game.restartButton = MakeButton("restartButton", game.window.transform, game.RestartGame).gameObject;
        game.menuButton = MakeButton("menuButton", game.window.transform, game.Menu).gameObject;
        // GameControl gets the slider's GameObject, while PlayerControl gets the Slider itself
        // further down.
        Slider powerBar = Make("powerBar", null).AddComponent<Slider>();
        game.powerSlider = powerBar.gameObject;

        Transform challengeBack = Make("challengeBack", null).transform;
        game.challengeImage1 = Make("challengeImage1", challengeBack).AddComponent<Image>();
        game.challengeImage2 = Make("challengeImage2", challengeBack).AddComponent<Image>();
        game.challengeText1 = MakeText("challengeText1", challengeBack);
        game.challengeText2 = MakeText("challengeText2", challengeBack);
        Set(game, "challengeHelperText", MakeText("challengeHelperText", challengeBack));
        // The arrow starts hidden while the rest of challengeBack is active.
        Set(game, "challengeArrow", Make("challengeArrow", challengeBack, false));

        // An inactive object that parents the challenge descriptions, videAdButton and
        // continueButton, so those two buttons can be clicked only after it is shown.
        game.gameOverText = Make("gameOverText", null, false);
        Transform gameOver = game.gameOverText.transform;
        Set(game, "challengeDesText1", MakeText("challengeDesText1", gameOver));
        Set(game, "challengeDesText2", MakeText("challengeDesText2", gameOver));
        Set(game, "challengeDesImage1", Make("challengeDesImage1", gameOver).AddComponent<Image>());
        Set(game, "challengeDesImage2", Make("challengeDesImage2", gameOver).AddComponent<Image>());
        Set(game, "videAdButton", MakeButton("videAdButton", gameOver, game.ShowRewardedVideo).gameObject);
        MakeButton("continueButton", gameOver, game.CheckNewSkin);

        // Hidden like the window; its okButton goes to the same game.Menu handler as menuButton.
        GameObject newSkin = Make("newSkin", null, false);
        Make("newSkinImage", newSkin.transform).AddComponent<Image>();
        MakeButton("okButton", newSkin.transform, game.Menu);
        Set(game, "newSkin", newSkin);
        Set(game, "allSkins", Sprites("skin2", "skin3", "skin4", "skin5"));
        Set(game, "mainAtlas", atlas);

        // The head is child 0 of the snake; AddBodyPart puts the body parts beside it.
        Transform snake = Make("Snake", null).transform;
        GameObject head = Make("head", snake);
        head.transform.position = new Vector3(0f, -3f, 0f);
        // The head carries a Rigidbody2D, which makes Show print its position, and a 0.5 by 0.5
        // collider like each item's.
        PlayerControl player = head.AddComponent<PlayerControl>();
        head.AddComponent<Rigidbody2D>();
        head.AddComponent<SpriteRenderer>();
        head.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
        player.part = head.AddComponent<ParticleSystem>();
        GameObject headAnimation = Make("headAnimation", head.transform);
        headAnimation.AddComponent<Animator>();
        headAnimation.AddComponent<SpriteRenderer>();
        Set(player, "bodyPrefab", new[] { Body("body0"), Body("body1"), Body("body2") });
        player.beginSize = 5;
        // BodyParts holds the head as its first entry before any script runs.
        player.BodyParts.Add(head.transform);
        // Copies the value of maxPowerCount at build time; a later change to maxPowerCount does
        // not reach the slider.
        powerBar.maxValue = player.maxPowerCount;
        player.powerBar = powerBar;
        Set(player, "mainAtlas", atlas);
        Set(player, "collisionSound", new AudioClip("collision"));
        Set(player, "collisionDieSound", new AudioClip("collisionDie"));

        ObstaclePool pool = Make("ObstaclePool", null).AddComponent<ObstaclePool>();
        // Item(i) for i from 0 to 15, so columnPrefabs[i] carries properties.index equal to i.
        pool.columnPrefabs = Enumerable.Range(0, 16).Select(Item).ToArray();
        pool.tutorialMainText = game.tutorialMainText;
        // The tutorial button starts hidden, so "click nextButton" works only once it is shown.
        Set(pool, "tutorialNextButton", MakeButton("nextButton", null, pool.NextButtonClicked, false).gameObject);
        Set(pool, "tutorialArrow", Make("tutorialArrow", null, false));
        Set(pool, "challengeBack", challengeBack.gameObject);
        Set(pool, "mAtlas", atlas);
        // Made through PlayerLoop.Prefab like the items and body parts, and given only a
        // Rigidbody2D.
        GameObject touchTut = PlayerLoop.Prefab(new GameObject("touchTut"));
        touchTut.AddComponent<Rigidbody2D>();
        Set(pool, "touchTut", touchTut);
    }

    /// <summary>
    /// Item i: shape i / 4 and colour i % 4, named as its sprite ("circleBlue" ... "triangleYellow").
    /// </summary>
    private static GameObject Item(int index)
    {
        GameObject item = PlayerLoop.Prefab(new GameObject(ItemName(index)));
        // Object.Copy carries this tag over to every clone made by Instantiate.
        item.tag = "object";
        item.AddComponent<SpriteRenderer>();
        item.AddComponent<Rigidbody2D>();
        item.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
        MyProperties properties = item.AddComponent<MyProperties>();
        properties.index = index;
        // shape and color keep the lower-case array words, while the object name capitalises the
        // colour.
        properties.shape = shapes[index / 4];
        properties.color = colors[index % 4];
        item.AddComponent<ScrollObject>();
        return item;
    }

    private static string ItemName(int index)
    {
        // Index 6 gives shapes[1] "square" and colors[2] "red", whose first letter is upper-cased
        // to "R" and followed by "ed": "squareRed".
        return shapes[index / 4] + char.ToUpper(colors[index % 4][0]) + colors[index % 4].Substring(1);
    }

    private static GameObject Body(string name)
    {
        GameObject body = PlayerLoop.Prefab(new GameObject(name));
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<Animator>();
        return body;
    }

    /// <summary>
    /// Every sprite name the scripts ask the atlas for: the items, the shapes, the colours, "all"
    /// and the snake's backs.
    /// </summary>
    private static SpriteAtlas Atlas()
    {
        // 16 item names, 4 shapes, 4 colour names such as "blueColor" and 4 more give 28 sprites.
        // GetSprite answers these with a "(Clone)"-suffixed copy and any other name with null.
        string[] names = Enumerable.Range(0, 16).Select(ItemName)
            .Concat(shapes).Concat(colors.Select(color => color + "Color"))
            .Concat(new[] { "all", "snakeBack", "snakeBackDark", "snakeBackLight" }).ToArray();
        return new SpriteAtlas(Sprites(names));
    }

    private static Sprite[] Sprites(params string[] names)
    {
        // Each name gets a new Sprite that carries only that name.
        return names.Select(name => new Sprite(name)).ToArray();
    }

    private static GameObject Make(string name, Transform parent, bool active = true)
    {
        // Parenting comes before SetActive, and activeInHierarchy follows the parent, so an active
        // child of an inactive panel still counts as inactive. SetActive(true) calls
        // PlayerLoop.Wake before the caller adds any component.
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent);
        made.SetActive(active);
        return made;
    }

    private static Text MakeText(string name, Transform parent, string text = "", bool active = true)
    {
        Text made = Make(name, parent, active).AddComponent<Text>();
        made.text = text;
        return made;
    }

    private static Button MakeButton(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        Button made = Make(name, parent, active).AddComponent<Button>();
        if (onClick != null)
        {
            made.onClick.AddListener(onClick);
        }
        return made;
    }

    /// <summary>
    /// Fills a [SerializeField] field, as Unity does from the scene.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        // GetField looks only for non-public instance fields. A public field or a misspelt name
        // gives null, and SetValue then throws NullReferenceException; a value of the wrong type
        // makes SetValue throw ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
