/*
 * Runs the main menu. Start first writes defaults for any missing PlayerPrefs keys (music, audio,
 * tutorial, openedSkin, activatedSkin). It then shows those values in the button sprites, the high
 * score, the challenge label and the skin buttons, and wires each skin button to ActivateSkin. The
 * public methods are UI handlers that switch between the menu, shop and settings panels or flip a
 * stored preference. onMenu tracks whether the main panel is showing, so Escape either quits or
 * returns to it. PlayerControl and ObstaclePool read the same keys during play.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuControl : MonoBehaviour
{
    [SerializeField]
    private Text highScoreNumber;
    [SerializeField]
    private GameObject shopPanel,menuComponent,settingComponent,loadingComponent;
    [SerializeField]
    private Text challengeLevelText;
    [SerializeField]
    private Button[] skinButtons;
    [SerializeField]
    private Toggle tutorialToggle;
    [SerializeField]
    private Button audioButton,musicButton;
    /// <summary>
    /// Needs at least four sprites: 0 and 1 are the audio button's on and off images, and 2 and 3
    /// are the music button's on and off images, as Start and the click handlers pick them.
    /// </summary>
    [SerializeField]
    private Sprite[] audioButtonImage;

    /// <summary>
    /// True while the main panel is showing. Update uses it so Escape quits from the menu but
    /// returns to the menu from the shop or settings.
    /// </summary>
    private bool onMenu;
    /// <summary>
    /// openedSkin is how many skin buttons are shown, counted from index 0. activatedSkin is the
    /// index of the selected skin, kept under the key PlayerControl reads.
    /// </summary>
    private int activatedSkin,openedSkin;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    void Start()
    {
        int currentChallengeLevel = 1;
        onMenu = true;

        // Missing keys are written first because PlayerPrefs.GetInt returns 0 for an absent key,
        // which would read as off. This makes sound and music default to on.
        if (!PlayerPrefs.HasKey("music"))
        {
            PlayerPrefs.SetInt("music", 1);
        }

        if (!PlayerPrefs.HasKey("audio"))
        {
            PlayerPrefs.SetInt("audio", 1);
        }

        if (PlayerPrefs.GetInt("audio") == 1)
        {
            audioButton.image.sprite = audioButtonImage[0];
        }
        else
        {
            audioButton.image.sprite = audioButtonImage[1];
        }

        if (PlayerPrefs.GetInt("music") == 1)
        {
            musicButton.image.sprite = audioButtonImage[2];
        }
        else
        {
            musicButton.image.sprite = audioButtonImage[3];
        }

        // 0 means the tutorial is not finished; ObstaclePool runs the tutorial whenever this value
        // is not 1.
        if (!PlayerPrefs.HasKey("tutorial"))
        {
            PlayerPrefs.SetInt("tutorial", 0);
        }

        int number = PlayerPrefs.HasKey("highScore") ? PlayerPrefs.GetInt("highScore") : 0;
        highScoreNumber.text = number.ToString();

        if (PlayerPrefs.HasKey("openedSkin"))
        {
            openedSkin = PlayerPrefs.GetInt("openedSkin");
        }
        else
        {
            // The default of 5 reveals every button that gets a listener below (indices 0 to 4).
            PlayerPrefs.SetInt("openedSkin", 5);
            openedSkin = 5;
        }

        // Counts down with a pre-decrement. For openedSkin 5, i goes 5, 4, 3, 2, 1 and activates
        // buttons 4 down to 0, stopping at 0. openedSkin must not exceed skinButtons.Length.
        for (int i = openedSkin; i != 0;)
        {
            skinButtons[--i].gameObject.SetActive(true);
        }

        // Each delegate fixes its own index but reads the openedSkin field at click time.
        skinButtons[4].onClick.AddListener(delegate ()
        {
            ActivateSkin(4, openedSkin);
        });

        skinButtons[3].onClick.AddListener(delegate ()
        {
            ActivateSkin(3, openedSkin);
        });

        skinButtons[2].onClick.AddListener(delegate ()
        {
            ActivateSkin(2, openedSkin);
        });

        skinButtons[1].onClick.AddListener(delegate ()
        {
            ActivateSkin(1, openedSkin);
        });

        skinButtons[0].onClick.AddListener(delegate ()
        {
            ActivateSkin(0, openedSkin);
        });

        if (PlayerPrefs.HasKey("activatedSkin"))
        {
            activatedSkin = PlayerPrefs.GetInt("activatedSkin");

        }
        else
        {
            PlayerPrefs.SetInt("activatedSkin", 0);
            activatedSkin = 0;
        }
        // Marks the stored skin's button; a stored index outside skinButtons throws here.
        skinButtons[activatedSkin].GetComponentInChildren<Text>().text = "Activated";

        // With no stored level the label shows level 1.
        if (PlayerPrefs.HasKey("challengeLevel"))
        {
           currentChallengeLevel = PlayerPrefs.GetInt("challengeLevel");
        }

        challengeLevelText.text = "Challenge Level " + currentChallengeLevel;
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(onMenu)
            {
                ExitGame();
            }
            else
            {
                BackToMenu();
            }
        }
    }

    public void StartGame()
    {
        menuComponent.SetActive(false);
        loadingComponent.SetActive(true);
        SceneManager.LoadScene("main");
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void OpneShopPanel()
    {
        onMenu = false;
        menuComponent.SetActive(false);
        shopPanel.SetActive(true);
    }

    public void OpenSetting()
    {
        onMenu = false;
        menuComponent.SetActive(false);
        settingComponent.SetActive(true);
        // The toggle means "show tutorial", the inverse of the stored flag: a stored 1 (done)
        // shows the toggle off. SettingOKButton writes the inverse back.
        if(PlayerPrefs.GetInt("tutorial") == 1)
        {
            tutorialToggle.isOn = false;
        }
        else
        {
            tutorialToggle.isOn = true;
        }

    }

    public void BackToMenu()
    {
        onMenu = true;
        shopPanel.SetActive(false);
        settingComponent.SetActive(false);
        menuComponent.SetActive(true);
    }

    /// <summary>
    /// Resets the label of every shown button (0 to openedSkin-1) before marking the chosen one, so
    /// the previous choice loses its Activated text. The choice is then persisted for
    /// PlayerControl.
    /// </summary>
    private void ActivateSkin(int index,int openedSkin)
    {
        Debug.Log(index+" index and pe "+openedSkin);
        for (int i = 0; i < openedSkin; i++)
        {
            skinButtons[i].GetComponentInChildren<Text>().text = "Select";
        }

        skinButtons[index].GetComponentInChildren<Text>().text = "Activated";
        PlayerPrefs.SetInt("activatedSkin",index);

    }

    /// <summary>
    /// Toggle on stores 0, so the next game replays the tutorial; toggle off stores 1, so it is
    /// skipped.
    /// </summary>
    public void SettingOKButton()
    {
        if(tutorialToggle.isOn)
        {
            PlayerPrefs.SetInt("tutorial", 0);
        }
        else
        {
            PlayerPrefs.SetInt("tutorial", 1);
        }
        BackToMenu();
    }

    /// <summary>
    /// Flips the stored flag and swaps the sprite to match. PlayerControl reads this flag only in
    /// its Start, so the change applies from the next game scene.
    /// </summary>
    public void AudioButtonClick()
    {
        if(PlayerPrefs.GetInt("audio")==1)
        {
            audioButton.image.sprite = audioButtonImage[1];
            
            PlayerPrefs.SetInt("audio", 0);
        }
        else
        {
            audioButton.image.sprite = audioButtonImage[0];
            PlayerPrefs.SetInt("audio", 1);
        }
    }

    /// <summary>
    /// Same flip as AudioButtonClick, but for the music flag and sprites 2 and 3.
    /// </summary>
    public void MusicButtonClick()
    {
        if (PlayerPrefs.GetInt("music") == 1)
        {
            musicButton.image.sprite = audioButtonImage[3];
            PlayerPrefs.SetInt("music", 0);
        }
        else
        {
            musicButton.image.sprite = audioButtonImage[2];
            PlayerPrefs.SetInt("music", 1);
        }
    }


}
