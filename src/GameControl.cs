using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.U2D;
using UnityEngine.Advertisements;

public class GameControl : MonoBehaviour
{
    public static GameControl instance;//singleton
    public GameObject pauseButton;//pause button
    public GameObject resumeButton;//resume button
    public GameObject menuButton;//menu button
    public GameObject restartButton;//restart button
    public GameObject powerSlider;
    [SerializeField]
    private Text challengeDesText1;//Challenge 1 text
    [SerializeField]
    private Text challengeDesText2;//Challenge 2 text
    [SerializeField]
    private Image challengeDesImage1;//Challenge 1 image
    [SerializeField]
    private Image challengeDesImage2;//Challenge 2 image
    public Text scoreText;//total score
    public Text tutorialMainText;//tutorial text
    public Text helperText;//Oops! more energy needed text
    public GameObject window;//Put Shield window
    public GameObject gameOverText;//gameover


    public int poolLength;//difficulty
    public float scrollSpeed = 1f;//difficulty speed
    /// <summary>
    /// Challenges remaining in this run. Reaching 0 stops new ones until the scene reloads.
    /// </summary>
    private int challengeCounter = 5;//number of challenges per season
    /// <summary>
    /// Six groups of challenge type numbers, used above level 10 and chosen by level modulo 6.
    /// </summary>
    private byte[][] group = new byte[6][] {new byte[] { 6, 10}, new byte[] { 0, 1, 3}, new byte[] { 2, 4, 5, 9}, new byte[] { 14, 15, 17, 18}, new byte[] { 7, 8}, new byte[] { 11, 12, 13, 16}};//Level system. Lower 10 rising level follow the order and after030 rising level follow the priority order
    private float speedTimer;//difficulty timer
    public bool gameOver;//is gameOver?


    private int score;//player score
    private int highScore;//highest score
    private int challengeLevel;//challenge level


    public Text challengeText1;//challenge1 key index
    public Text challengeText2;//challenge2 k ey index
    [SerializeField]
    private Text challengeHelperText;//text below the challenge
    public Image challengeImage1;//challenge1 key image
    public Image challengeImage2;//challenge2 key image
    [SerializeField]
    private GameObject challengeArrow;//key sequence flow image
    //challenge indexes to know which key to be hit
    private int key1;
    private int key2;
    //challenge type
    private int type;
    //number for the challenges
    private int definition1;
    private int definition2;
    //to flow key sequence
    private short sequenceStep;
    /// <summary>
    /// Sprite names by index: 0-15 are shape and colour with four colours per shape, 16-19 are
    /// shape only, 20-23 are colour only, and 24 is any item.
    /// </summary>
    private string[] ChallengeImage = new string[25] {"circleBlue","circleGreen","circleRed","circleYellow","squareBlue","squareGreen","squareRed","squareYellow",
    "starBlue","starGreen","starRed","starYellow","triangleBlue","triangleGreen","triangleRed","triangleYellow","circle","square","star","triangle","blueColor","greenColor","redColor","yellowColor","all"};
    //sprite names to face the challenges


    [SerializeField]
    private GameObject newSkin;//player new skin if its unlocked
    [SerializeField]
    private Sprite[] allSkins;//all new skin sprites 
    [SerializeField]
    private SpriteAtlas mainAtlas;//challenge sprite holder
    [SerializeField]
    private GameObject videAdButton;//put shield video ad button


    private bool adWatched;//is player watched the ad?
    private AudioSource backGroundSound;//daytime or nighttime songs




    /// <summary>
    /// Keeps a single GameControl reachable through instance. A second copy destroys itself.
    /// </summary>
    void Awake()//to see GameControl every where
    {
        if (instance == null)//if instance is null take it, otherwise destroy the duplicate
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // poolLength starts at 4 and grows by one with each speed step in Update.
        poolLength = 4;//set the difficulty
        challengeImage1.color = Color.clear;//make the challenges invisible
        challengeImage2.color = Color.clear;
        challengeText1.text = string.Empty;
        challengeText2.text = string.Empty;
        challengeDesImage1.color = Color.clear;
        challengeDesImage2.color = Color.clear;
        challengeDesText1.text = string.Empty;
        challengeDesText2.text = string.Empty;
        gameOver = false;//game is not over
        scoreText.text = "0";//set initial score
        // Challenges start only after the tutorial is done. Otherwise the challenge UI stays blank
        // until TutorialHelping.
        if (PlayerPrefs.GetInt("tutorial") == 1)//if player pass the tutorial, start the first challenge
        {
            StartCoroutine(NewChallenge());
        }
        // A missing key means no record yet, so any positive score beats it.
        highScore = PlayerPrefs.HasKey("highScore") ? PlayerPrefs.GetInt("highScore") : 0;//if player has higest score, set the score
        adWatched = false;//make the Ad test false
        backGroundSound = GetComponent<AudioSource>();//take the background music component
        if (PlayerPrefs.GetInt("music") == 1)//if music is on start to play
        {
            backGroundSound.Play();
        }
    }

    void Update()
    {
        // Escape pauses only during a live, unpaused run and not before the tutorial flag is set.
        // A timeScale of 0 already means paused or game over.
        if (Input.GetKey(KeyCode.Escape) && !gameOver && Time.timeScale != 0 && PlayerPrefs.GetInt("tutorial") != 0)//if you press esc pause the game
        {
            PauseGame();
        }
        // Speed stops rising once it reaches 130, and pool growth stops with it.
        if (!gameOver && scrollSpeed < 130f)//if game is not over and maksimum speed khasn't be reached , save the difficulty setting
        {
            // deltaTime is 0 while frozen, so pause time does not count toward the next speed
            // step.
            speedTimer += Time.deltaTime;//fixing the speed
            // Every 5 seconds of scaled time, speed and poolLength each go up by one. Starting
            // from 1, speed reaches 130 after about 129 steps, or roughly 645 seconds.
            if (speedTimer >= 5)//if speed timer reaches 5sn, increase the speed
            {
                scrollSpeed += 1;//increase the speed
                speedTimer = 0f;//set the timer
                poolLength += 1;//increase the cactus lenght
            }
        }
    }

    /// <summary>
    /// Sending the app to the background pauses the run, so it is not running unattended when the
    /// app returns.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)//for mobile devices
    {
        //if you sendit to background, pause the game
        if (pauseStatus && !gameOver && PlayerPrefs.GetInt("tutorial") == 1)
        {
            PauseGame();
        }
    }

    public void SnakeScored()//eat health block,increase the score
    {
        score += 10;
        scoreText.text = score.ToString();
    }

    public void SetHighScore()//if your score is higher than high score, set the high score
    {
        // Only a strictly higher score is written, so a tie leaves the stored value unchanged. The
        // in-memory highScore is not updated here.
        if (score > highScore)
        {
            PlayerPrefs.SetInt("highScore", score);
        }
    }

    public void ChallengeObject(int tempIndex)
    {
        int length = 4;//indexes height 4 block
        int xCount = 16;//indexes length for circles, top squares
        int yCount = 20;//indexes length for bottom squares
        switch (type)//check for the challenges
        {
            case 0://1keyNum1Color
                // tempIndex runs 0-15 in blocks of four, so dividing by 4 and adding 16 gives the
                // shape-only sprite index 16-19. For example, tempIndex 9 gives 9 / 4 + 16 = 18,
                // which is "star".
                if (tempIndex / length + xCount == definition1)//index to X indexes. last child 16-19
                {
                    key1 -= 1;
                    challengeText1.text = "x" + key1;
                    if (key1 == 0)//if 0 challenge complete
                    {
                        ChallengeComplete();
                    }
                }
                break;
            case 1://1keyNum1Color
                // The remainder by 4 plus 20 gives the colour-only sprite index 20-23. For
                // example, tempIndex 9 gives 9 % 4 + 20 = 21, which is "greenColor".
                if (tempIndex % length + yCount == definition1)//index to Y indexes. last child 20-23
                {
                    key1 -= 1;
                    challengeText1.text = "x" + key1;
                    if (key1 == 0)
                    {
                        ChallengeComplete();
                    }
                }
                break;
            case 2://1keyNum1Color
                // Only the exact shape-and-colour item (0-15) counts here, so the whole tempIndex
                // is compared.
                if (tempIndex == definition1)//all cactus child
                {
                    key1 -= 1;
                    challengeText1.text = "x" + key1;
                    if (key1 == 0)//if 0 challenge complete
                    {
                        ChallengeComplete();
                    }
                }
                break;
            // Every collected item counts, whatever its index.
            case 3://anyColorNum1
                key1 -= 1;
                challengeText1.text = "x" + key1;
                if (key1 == 0)//if 0 challenge complete
                {
                    ChallengeComplete();
                }
                break;
            case 4://2keyNum2ColorX
                // Both key checks run on every pickup. When definition1 and definition2 are equal,
                // one item would count for both, so NewChallenge keeps them apart for these types.
                ChallengeTwoKeyOne(tempIndex / length + xCount, definition1);//index to X indexes. last child 16-19
                ChallengeTwoKeyTwo(tempIndex / length + xCount, definition2);//index to X indexes. last child 16-19
                // Both counters are clamped at 0 in the helpers, so extra pickups of a finished
                // key cannot push it negative and block this check.
                if (key1 == 0 && key2 == 0)//if 0 challenge complete
                {
                    ChallengeComplete();
                }
                break;
            case 5://2keyNum2ColorY
                ChallengeTwoKeyOne(tempIndex % length + yCount, definition1);//index to Y indexes. last child 20-23
                ChallengeTwoKeyTwo(tempIndex % length + yCount, definition2);//index to Y indexes. last child 20-23
                if (key1 == 0 && key2 == 0)//if 0 challenge complete
                {
                    ChallengeComplete();
                }
                break;
            case 6://2keyNum2Color
                ChallengeTwoKeyOne(tempIndex, definition1);//all the cactus
                ChallengeTwoKeyTwo(tempIndex, definition2);//all the cactus
                if (key1 == 0 && key2 == 0)//if 0 challenge complete
                {
                    ChallengeComplete();
                }
                break;
            case 7://2keyNum2ColorXY
                // key1 waits for one exact item while key2 waits for a shape. A single item can
                // satisfy both at once when its shape matches.
                ChallengeTwoKeyOne(tempIndex, definition1);//all the cactus
                ChallengeTwoKeyTwo(tempIndex / length + xCount, definition2);//index to X indexes. last child 16-19
                if (key1 == 0 && key2 == 0)//if 0 challenge complete
                {
                    ChallengeComplete();
                }
                break;
            case 8://2keyNum2ColorYX
                ChallengeTwoKeyOne(tempIndex, definition1);//all the cactus
                ChallengeTwoKeyTwo(tempIndex % length + yCount, definition2);//index to Y indexes. last child 20-23
                if (key1 == 0 && key2 == 0)//if 0 challenge complete
                {
                    ChallengeComplete();
                }
                break;
            case 9://2keyNum2ColorXY
                ChallengeTwoKeyOne(tempIndex / length + xCount, definition1);//index to X indexes. last child 16-19
                ChallengeTwoKeyTwo(tempIndex % length + yCount, definition2);//index to Y indexes. last child 20-23
                if (key1 == 0 && key2 == 0)//if 0 challenge complete
                {
                    ChallengeComplete();
                }
                break;
            case 10://SequenceXperX
                // Sequence types pass the first target and then the second. sequenceStep reaches 2
                // only when the second target is collected directly after the first.
                ChallengeSequence(tempIndex, definition1, tempIndex, definition2);//all the cactus
                // sequenceStep is reset here before completion, so the next sequence challenge
                // starts from the first step.
                if (sequenceStep == 2)//if 0 challenge complete
                {
                    sequenceStep = 0;
                    ChallengeComplete();
                }
                break;
            case 11://SequenceXperYperX
                ChallengeSequence(tempIndex, definition1, tempIndex / length + xCount, definition2);//1st index to X indexes. second index to all the indexes
                if (sequenceStep == 2)//if 0 challenge complete
                {
                    sequenceStep = 0;
                    ChallengeComplete();
                }
                break;
            case 12://SequenceXperYperY
                ChallengeSequence(tempIndex, definition1, tempIndex % length + yCount, definition2);//1st index to X indexes. second index to all the indexes 
                if (sequenceStep == 2)//if 0 challenge complete
                {
                    sequenceStep = 0;
                    ChallengeComplete();
                }
                break;
            case 13://SequenceXXpertperY
                ChallengeSequence(tempIndex / length + xCount, definition1, tempIndex, definition2);//1st index to X indexes. second index to all the indexes
                if (sequenceStep == 2)//if 0 challenge complete
                {
                    sequenceStep = 0;
                    ChallengeComplete();
                }
                break;
            case 14://SequenceXperXperX
                ChallengeSequence(tempIndex / length + xCount, definition1, tempIndex / length + xCount, definition2);//1st index to X indexes. second index to all the indexes
                if (sequenceStep == 2)//if 0 challenge complete
                {
                    sequenceStep = 0;
                    ChallengeComplete();
                }
                break;
            case 15://SequenceXperXperY
                ChallengeSequence(tempIndex / length + xCount, definition1, tempIndex % length + yCount, definition2);//1st index to X indexes. second index to all the indexes
                if (sequenceStep == 2)//if 0 challenge complete
                {
                    sequenceStep = 0;
                    ChallengeComplete();
                }
                break;
            case 16://SequenceYperXperY
                ChallengeSequence(tempIndex % length + yCount, definition1, tempIndex, definition2);//1st index to X indexes. second index to all the indexes
                if (sequenceStep == 2)//if 0 challenge complete
                {
                    sequenceStep = 0;
                    ChallengeComplete();
                }
                break;
            case 17://SequenceYperXperY
                ChallengeSequence(tempIndex % length + yCount, definition1, tempIndex / length + xCount, definition2);//1st index to X indexes. second index to all the indexes
                if (sequenceStep == 2)//if 0 challenge complete
                {
                    sequenceStep = 0;
                    ChallengeComplete();
                }
                break;
            case 18://SequenceYperYperY
                ChallengeSequence(tempIndex % length + yCount, definition1, tempIndex % length + yCount, definition2);//1st index to X indexes. second index to all the indexes
                if (sequenceStep == 2)//if 0 challenge complete
                {
                    sequenceStep = 0;
                    ChallengeComplete();
                }
                break;
        }
    }

    /// <summary>
    /// The parameter shadows the field of the same name, so the value passed in is what is
    /// compared, not the stored definition1.
    /// </summary>
    private void ChallengeTwoKeyOne(int index, int definition1)
    {//two key 1st key reaction
        if (index == definition1)//index is appropiate
        {
            key1 -= 1;//decrese the index 
            // Keeps key1 at 0 once reached, so the "x0" display and the "both zero" completion
            // test stay stable.
            if (key1 <= 0)//if 0 set to 0
            {
                key1 = 0;
            }
            challengeText1.text = "x" + key1;//visual update
        }
    }

    private void ChallengeTwoKeyTwo(int index, int definition2)
    {//two key 2nd key reaction
        if (index == definition2)//index is appropiate
        {
            key2 -= 1;//decrese the index 
            if (key2 <= 0)//if 0 set to 0
            {
                key2 = 0;
            }
            challengeText2.text = "x" + key2;//visual update
        }
    }

    /// <summary>
    /// Step state for sequences: 0 means waiting for the first item, 1 means the first item was
    /// just taken, and 2 means the sequence is done. Any pickup that is not the expected next item
    /// drops back to 0. A repeat of the first item keeps the state at 1.
    /// </summary>
    private void ChallengeSequence(int index1, int definition1, int index2, int definition2)
    {
        // The first target is tested before the second, so an item that matches both restarts the
        // sequence at step 1 instead of finishing it.
        if (index1 == definition1)//first index is appropiate
        {
            sequenceStep = 1;//1 index is appropiate
        }
        else if (sequenceStep == 1 && index2 == definition2)//if 1st index is appropiate and 2nd index is appropiate set sequenceStep 2
        {
            sequenceStep = 2;
        }
        else//otherwise set the sequenceStep to 0
        {
            sequenceStep = 0;
        }
    }

    private void ChallengeComplete()
    {
        // type -1 matches no case in ChallengeObject, so pickups are ignored until NewChallenge
        // sets a new type after its wait.
        type = -1;//restart the challenge
        // The message uses the level before the increment, so it names the challenge just
        // finished.
        challengeHelperText.text = "Challenge " + challengeLevel + " complete";//write the sentences below the challenge header
        challengeLevel += 1;//next challenge tick
        // The level is saved at once, so a completed challenge survives a quit or a crash mid-run.
        PlayerPrefs.SetInt("challengeLevel", challengeLevel);
        challengeImage1.color = Color.clear;//make them disappear
        challengeImage2.color = Color.clear;
        challengeText1.text = string.Empty;
        challengeText2.text = string.Empty;
        challengeHelperText.transform.localPosition = new Vector3(0f,0f,0f);//return to center
        challengeArrow.SetActive(false);//if sequence, set the arrows off
        challengeDesText1.text = string.Empty;//put the challenge number to differantial part
        challengeDesImage1.color = Color.clear;
        challengeDesText2.text = string.Empty;
        challengeDesImage2.color = Color.clear;
        // Only 5 challenges can complete per run, because the counter starts at 5 and no new
        // challenge is started once it reaches 0.
        challengeCounter--;
        // The helper text clears 2 seconds later in scaled time, so it stays up longer while the
        // game is paused.
        StartCoroutine(resetText());//reset the text thats below the challenge
        if (challengeCounter > 0)//until 5 challenges, continue to start a new challenge
        {
            StartCoroutine(NewChallenge());//start to choose a new challenge
        }
        else//if it reached 5 there are no more challenges in this run
        {
            challengeDesText1.text = "New Challenge in next run";//write to challenge 1 area
        }
    }

    /// <summary>
    /// Waits 2 seconds and then clears the helper line below the challenge.
    /// </summary>
    IEnumerator resetText()//make the text inappropiate challenge ui setted;)
    {
        yield return new WaitForSeconds(2f);
        challengeHelperText.text = string.Empty;//challenge helper text empty
    }

    /// <summary>
    /// Loads or creates the saved level, waits a time based on the level, then picks a challenge
    /// type and fills both the live challenge UI and the end-of-run description.
    /// </summary>
    public IEnumerator NewChallenge()//start a new challenge
    {
        // On first play the level is stored as 1, so later reads and CheckNewSkin always find a
        // value.
        if (PlayerPrefs.HasKey("challengeLevel"))
        {
            challengeLevel = PlayerPrefs.GetInt("challengeLevel");//if there is a challengeLevel set it
        }
        else
        {
            PlayerPrefs.SetInt("challengeLevel", 1);//if there is not a challengeLevel set it to 1 after set it to 1
            challengeLevel = 1;
        }
        // wait as many seconds as the level, at least 10 and at most 50
        float waitTime = challengeLevel;
        // The delay equals the level clamped to 10-50 seconds. Level 3 waits 10, level 30 waits 30
        // and level 70 waits 50.
        if (challengeLevel <= 10)
        {
            waitTime = 10;
        }
        else if (challengeLevel >= 50)
        {
            waitTime = 50;
        }
        yield return new WaitForSeconds(waitTime);
        // Clears any half-finished sequence step from the previous challenge.
        sequenceStep = 0;
        if (challengeLevel > 10)//upper 10 level challenges choose from groups
        {
            //group array, 6 different challenge group. Not actual challenge type.
            type = group[challengeLevel % 6][Random.Range(0, group[challengeLevel % 6].Length)];
        }//lower 10 level challenges are secuential
        else
        {
            // Levels 1-10 use a fixed tutorial-like order of types.
            switch (challengeLevel)
            {
                case 1:
                    type = 0;
                    break;
                case 2:
                    type = 1;
                    break;
                case 3:
                    type = 4;
                    break;
                case 4:
                    type = 2;
                    break;
                case 5:
                    type = 14;
                    break;
                case 6:
                    type = 3;
                    break;
                case 7:
                    type = 9;
                    break;
                case 8:
                    type = 12;
                    break;
                case 9:
                    type = 6;
                    break;
                case 10:
                    type = 10;
                    break;
            }
        }
        switch (type)//new challenges
        {
            case 0://1keyNum1Color
                // The count grows by one every ten levels. Level 1 needs 3 and level 25 needs 3 +
                // 2 = 5.
                key1 = 3 + challengeLevel / 10;//key number game level depending 
                // Random.Range with ints excludes the upper bound, so this gives 16-19, the
                // shape-only sprites.
                definition1 = Random.Range(16, 20);//random x symbol. 16-19
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);//set the symbol on the ui
                challengeImage1.color = Color.white;//make the image visible
                challengeText1.text = "x" + key1;//key numbers ui
                challengeHelperText.transform.localPosition = new Vector3(90f, 0f, 0f);//set the challenge name below the challenge
                challengeHelperText.text = "(" + challengeImage1.sprite.name.Substring(0, challengeImage1.sprite.name.Length - 7) + ")";//set
                // Waits one frame before filling the description fields.
                yield return 0;//see differantial part
                //set challenge texts and images for end game
                challengeDesText1.text = "Collect " + key1 + " " + ChallengeImage[definition1] + "s";
                challengeDesImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeDesImage1.color = Color.white;
                break;
            case 1://1keyNum1Color
                key1 = 3 + challengeLevel / 10;
                definition1 = Random.Range(20, 24);//20-23
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeImage1.color = Color.white;
                challengeText1.text = "x" + key1;
                challengeHelperText.transform.localPosition = new Vector3(90f, 0f, 0f);
                challengeHelperText.text = "(" + challengeImage1.sprite.name.Substring(0, challengeImage1.sprite.name.Length - 7) + ")";
                yield return 0;
                challengeDesText1.text = "Collect " + key1 + " " + ChallengeImage[definition1] + "s";
                challengeDesImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeDesImage1.color = Color.white;
                break;
            case 2://1keyNum1Color
                key1 = 3 + challengeLevel / 10;
                // 0-15 are the shape-and-colour sprites, laid out four colours per shape.
                definition1 = Random.Range(0, 16);//0-15
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeImage1.color = Color.white;
                challengeText1.text = "x" + key1;
                challengeHelperText.transform.localPosition = new Vector3(90f, 0f, 0f);
                challengeHelperText.text = "(" + challengeImage1.sprite.name.Substring(0, challengeImage1.sprite.name.Length - 7) + ")";
                yield return 0;
                challengeDesText1.text = "Collect " + key1 + " " + ChallengeImage[definition1] + "s";
                challengeDesImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeDesImage1.color = Color.white;
                break;
            case 3://anyColorNum1
                // "Collect any item" asks for two more items than a single-key challenge at the
                // same level.
                key1 = 5 + challengeLevel / 10;
                definition1 = 24;//any
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeImage1.color = Color.white;
                challengeText1.text = "x" + key1;
                challengeHelperText.transform.localPosition = new Vector3(90f, 0f, 0f);
                challengeHelperText.text = "(" + challengeImage1.sprite.name.Substring(0, challengeImage1.sprite.name.Length - 7) + ")";
                yield return 0;
                challengeDesText1.text = "Collect any item";
                challengeDesImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeDesImage1.color = Color.white;
                break;
            case 4://2keyNum2ColorX
                // Both keys use the same count, one fewer than a single-key challenge. Level 1
                // needs 2 of each.
                key1 = key2 = 2 + challengeLevel / 10;//two key's number
                definition1 = Random.Range(16, 20);//x indexes
                // Redraws until the two shapes differ, so one pickup can never count toward both
                // keys.
                do
                {
                    definition2 = Random.Range(16, 20);
                }
                while (definition1 == definition2);//difference
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeImage1.color = Color.white;
                challengeText1.text = "x" + key1;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = "x" + key2;
                challengeImage2.color = Color.white;
                yield return 0;
                challengeDesText1.text = "Collect " + key1 + " " + ChallengeImage[definition1] + "s";//set texts
                challengeDesImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeDesImage1.color = Color.white;
                yield return 0;
                challengeDesText2.text = "Collect " + key2 + " " + ChallengeImage[definition2]  + "s";
                challengeDesImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeDesImage2.color = Color.white;
                break;
            case 5://2keyNum2ColorY
                key1 = key2 = 2 + challengeLevel / 10;
                definition1 = Random.Range(20, 24);
                do
                {
                    definition2 = Random.Range(20, 24);
                }
                while (definition1 == definition2);
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeImage1.color = Color.white;
                challengeText1.text = "x" + key1;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = "x" + key2;
                challengeImage2.color = Color.white;
                yield return 0;
                challengeDesText1.text = "Collect " + key1 + " " + ChallengeImage[definition1] + "s";
                challengeDesImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeDesImage1.color = Color.white;
                yield return 0;
                challengeDesText2.text = "Collect " + key2 + " " + ChallengeImage[definition2] + "s";
                challengeDesImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeDesImage2.color = Color.white;
                break;
            case 6://2keyNum2Color
                key1 = key2 = 2 + challengeLevel / 10;
                definition1 = Random.Range(0, 16);
                do
                {
                    definition2 = Random.Range(0, 16);
                }
                while (definition1 == definition2);
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeImage1.color = Color.white;
                challengeText1.text = "x" + key1;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = "x" + key2;
                challengeImage2.color = Color.white;
                yield return 0;
                challengeDesText1.text = "Collect " + key1 + " " + ChallengeImage[definition1] + "s";
                challengeDesImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeDesImage1.color = Color.white;
                yield return 0;
                challengeDesText2.text = "Collect " + key2 + " " + ChallengeImage[definition2] + "s";
                challengeDesImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeDesImage2.color = Color.white;
                break;
            case 7://2keyNum2ColorXY
                // The shape key asks for one item fewer than the exact-item key, because any
                // colour of that shape counts.
                key2 = 1 + challengeLevel / 10;//different key number
                key1 = 2 + challengeLevel / 10;
                definition1 = Random.Range(0, 16);//0-15
                definition2 = Random.Range(16, 20);//16-19
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeImage1.color = Color.white;
                challengeText1.text = "x" + key1;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = "x" + key2;
                challengeImage2.color = Color.white;
                yield return 0;
                challengeDesText1.text = "Collect " + key1 + " " + ChallengeImage[definition1] + "s";
                challengeDesImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeDesImage1.color = Color.white;
                yield return 0;
                challengeDesText2.text = "Collect " + key2 + " " + ChallengeImage[definition2] + "s";
                challengeDesImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeDesImage2.color = Color.white;
                break;
            case 8://2keyNum2ColorYX
                key2 = 1 + challengeLevel / 10;
                key1 = 2 + challengeLevel / 10;
                definition1 = Random.Range(0, 16);//0-15
                definition2 = Random.Range(20, 24);//20-23
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeImage1.color = Color.white;
                challengeText1.text = "x" + key1;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = "x" + key2;
                challengeImage2.color = Color.white;
                yield return 0;
                challengeDesText1.text = "Collect " + key1 + " " + ChallengeImage[definition1] + "s";
                challengeDesImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeDesImage1.color = Color.white;
                yield return 0;
                challengeDesText2.text = "Collect " + key2 + " " + ChallengeImage[definition2] + "s";
                challengeDesImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeDesImage2.color = Color.white;
                break;
            case 9://2keyNum2ColorXY
                key1 = key2 = 2 + challengeLevel / 10;
                definition1 = Random.Range(16, 20);//16-19
                definition2 = Random.Range(20, 24);//20-23
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeImage1.color = Color.white;
                challengeText1.text = "x" + key1;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = "x" + key2;
                challengeImage2.color = Color.white;
                yield return 0;
                challengeDesText1.text = "Collect " + key1 + " " + ChallengeImage[definition1] + "s";
                challengeDesImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeDesImage1.color = Color.white;
                yield return 0;
                challengeDesText2.text = "Collect " + key2 + " " + ChallengeImage[definition2] + "s";
                challengeDesImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeDesImage2.color = Color.white;
                break;
            case 10:
                definition1 = Random.Range(0, 16);
                // Redraws until the two items differ in both shape (index / 4) and colour (index %
                // 4). For example, 5 (squareGreen) and 10 (starRed) are accepted, while 5 and 6
                // share the square shape and are rejected.
                do
                {
                    definition2 = Random.Range(0, 16);
                }
                while (definition1 == definition2 || definition1 / 4 == definition2 / 4 || definition1 % 4 == definition2 % 4);
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeText1.text = string.Empty;
                challengeImage1.color = Color.white;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = string.Empty;
                challengeImage2.color = Color.white;
                challengeArrow.SetActive(true);
                yield return 0;
                challengeDesText1.text = "Follow sequence";
                break;
            case 11:
                definition1 = Random.Range(0, 16);
                // Redraws until the shape target differs from the first item's shape, so that item
                // cannot be read as both steps.
                do
                {
                    definition2 = Random.Range(16, 20);
                }
                while (definition2 - 16 == definition1 / 4);
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeText1.text = string.Empty;
                challengeImage1.color = Color.white;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = string.Empty;
                challengeImage2.color = Color.white;
                challengeArrow.SetActive(true);
                yield return 0;
                challengeDesText1.text = "Follow sequence";   
                break;
            case 12:
                definition1 = Random.Range(0, 16);
                do
                {
                    definition2 = Random.Range(20, 24);
                }
                while (definition2 - 20 == definition1 % 4);
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeText1.text = string.Empty;
                challengeImage1.color = Color.white;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = string.Empty;
                challengeImage2.color = Color.white;
                challengeArrow.SetActive(true);
                yield return 0;
                challengeDesText1.text = "Follow sequence";
                break;
            case 13:
                definition1 = Random.Range(16, 20);
                do
                {
                    definition2 = Random.Range(0, 16);
                }
                while (definition2 / 4 == definition1 - 16);
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeText1.text = string.Empty;
                challengeImage1.color = Color.white;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = string.Empty;
                challengeImage2.color = Color.white;
                challengeArrow.SetActive(true);
                yield return 0;
                challengeDesText1.text = "Follow sequence";
                break;
            case 14:
                definition1 = Random.Range(16, 20);
                do
                {
                    definition2 = Random.Range(16, 20);
                }
                while (definition1 == definition2);
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeText1.text = string.Empty;
                challengeImage1.color = Color.white;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = string.Empty;
                challengeImage2.color = Color.white;
                challengeArrow.SetActive(true);
                yield return 0;
                challengeDesText1.text = "Follow sequence";
                break;
            // A shape and a colour target cannot both be matched by the first-step test alone, so
            // no redraw is needed here.
            case 15:
                definition1 = Random.Range(16, 20);
                definition2 = Random.Range(20, 24);
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeText1.text = string.Empty;
                challengeImage1.color = Color.white;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = string.Empty;
                challengeImage2.color = Color.white;
                challengeArrow.SetActive(true);
                yield return 0;
                challengeDesText1.text = "Follow sequence";
                break;
            case 16:
                definition1 = Random.Range(20, 24);
                do
                {
                    definition2 = Random.Range(0, 16);
                }
                while (definition2 % 4 == definition1 - 20);
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeText1.text = string.Empty;
                challengeImage1.color = Color.white;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = string.Empty;
                challengeImage2.color = Color.white;
                challengeArrow.SetActive(true);
                yield return 0;
                challengeDesText1.text = "Follow sequence";
                break;
            case 17:
                definition1 = Random.Range(20, 24);
                definition2 = Random.Range(16, 20);
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeText1.text = string.Empty;
                challengeImage1.color = Color.white;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = string.Empty;
                challengeImage2.color = Color.white;
                challengeArrow.SetActive(true);
                yield return 0;
                challengeDesText1.text = "Follow sequence";
                break;
            case 18:
                definition1 = Random.Range(20, 24);
                do
                {
                    definition2 = Random.Range(20, 24);
                }
                while (definition1 == definition2);
                challengeImage1.sprite = mainAtlas.GetSprite(ChallengeImage[definition1]);
                challengeText1.text = string.Empty;
                challengeImage1.color = Color.white;
                challengeImage2.sprite = mainAtlas.GetSprite(ChallengeImage[definition2]);
                challengeText2.text = string.Empty;
                challengeImage2.color = Color.white;
                challengeArrow.SetActive(true);
                yield return 0;
                challengeDesText1.text = "Follow sequence";
                break;
        }
    }

    /// <summary>
    /// Freezes the game with timeScale 0 and shows the pause window and its buttons.
    /// </summary>
    public void PauseGame()//open the pause panel to check it
    {
        Time.timeScale = 0;//freeze game
        pauseButton.SetActive(false);//pause button off
        resumeButton.SetActive(true);//resumeButton on
        restartButton.SetActive(true);//restart button on
        menuButton.SetActive(true);//menu button on
        window.SetActive(true);//buttons appear
    }

    /// <summary>
    /// Hides the pause window. The game stays frozen until the countdown finishes.
    /// </summary>
    public void ResumeGame()
    {
        resumeButton.SetActive(false);//resumeButton off
        restartButton.SetActive(false);//restart button off
        menuButton.SetActive(false);//menu button off
        window.SetActive(false);//buttons disappear
        StartCoroutine(CountingResume());
    }

    /// <summary>
    /// Counts 3, 2, 1 before unfreezing. It uses realtime waits because timeScale is 0 while
    /// paused, and scaled waits would never finish.
    /// </summary>
    IEnumerator CountingResume()//at first run it for 3sn
    {
        int i = 3;//3sn
        // Shows 3, 2 and 1, each for one real second, then clears the text. A pause during the
        // count opens the window and ends it.
        while (i != 0 && !window.activeSelf)
        {
            helperText.text = i.ToString();//visual
            i -= 1;
            yield return new WaitForSecondsRealtime(1f);//save real time timer
        }
        helperText.text = string.Empty;//after zero empty the text
        // A pause that came during the count (the app sent to the background, or the pause button
        // that SavePlayer shows) keeps the game frozen until the next resume counts again.
        if (window.activeSelf)
        {
            yield break;
        }
        // The pause button returns only after the countdown.
        pauseButton.SetActive(true);//pause button on
        // Restores normal speed only at the end. Until then the game stays frozen from PauseGame
        // or GameOverAction.
        Time.timeScale = 1;//start the game
    }

    /// <summary>
    /// Saves the score if it is a record, then reloads the scene. timeScale is restored because it
    /// stays 0 across a scene load.
    /// </summary>
    public void RestartGame()//write if its the highest score or not then reload scene
    {
        SetHighScore();
        Time.timeScale = 1;
        SceneManager.LoadScene("main");
    }

    /// <summary>
    /// Unlocks at most one skin per call, the highest tier met and not yet opened. If none applies,
    /// it goes to the menu.
    /// </summary>
    public void CheckNewSkin()//check if the player unlocked new skin or not
    {
        //control the skin and unlocked skin
        //if player passes the 10, 25, 50, 80 levels unlock the skin that appropriate
        int openSkin = PlayerPrefs.GetInt("openedSkin");
        // The tiers are checked from the top down: level above 80 gives skin 5, above 50 gives 4,
        // 25 or more gives 3, and above 10 gives 2. A player who skipped tiers gets only the
        // highest one.
        if (challengeLevel > 80 && openSkin < 5)
        {
            UnlockNewSkin(5);
        }
        else if (challengeLevel > 50 && openSkin < 4)
        {
            UnlockNewSkin(4);

        }
        else if (challengeLevel >= 25 && openSkin < 3)
        {
            UnlockNewSkin(3);

        }
        else if (challengeLevel > 10 && openSkin < 2)
        {
            UnlockNewSkin(2);
        }
        else
        {
            Menu();
        }
    }

    private void UnlockNewSkin(int openSkin)//unlock new skin appropiate and level
    {
        gameOverText.SetActive(false);//make gameover window disappear
        PlayerPrefs.SetInt("openedSkin", openSkin);//save the player prefs
        newSkin.SetActive(true);//make new skin window appear
        // Skin numbers start at 2, so 2-5 map to allSkins indices 0-3, and the array needs at
        // least four entries.
        newSkin.GetComponentInChildren<Image>().sprite = allSkins[openSkin - 2];//newskin sprite
    }

    public void Menu()//back to menu
    {
        // timeScale is global and survives the scene change, so it must be reset before the menu
        // loads.
        Time.timeScale = 1;
        SceneManager.LoadScene("menu");
    }

    void OnTriggerEnter2D(Collider2D other)//if any collider collides with gameControl destroy the gameObject
    {
        // Anything that enters this trigger is destroyed.
        Destroy(other.gameObject);
    }


    /// <summary>
    /// Ends the run: stores the record, shows the game-over window and freezes time. Music is
    /// paused, not stopped, so it can continue.
    /// </summary>
    public void GameOverAction()//game is played for not ad option
    {
        gameOver = true;//game is over
        SetHighScore();//set the new record if you succeeded
        pauseButton.SetActive(false);//pause button off
        gameOverText.SetActive(true);//grand gameover appearence
        backGroundSound.Pause();//stop music
        Time.timeScale = 0;//freeze game
    }

    /// <summary>
    /// Clears the game-over state, asks the player object to respawn, and resumes through the same
    /// 3-second countdown.
    /// </summary>
    private void SavePlayer()//playr remake the player with resume settings, watching the ad
    {
        gameOver = false;//set false gameOver
        pauseButton.SetActive(true);//make pausebutton on
        gameOverText.SetActive(false);//make gameOver window off
        videAdButton.SetActive(false);//make videAdButton off
        PlayerControl.playerInstance.SaveUsingAd();//recall the player for resume
        if (PlayerPrefs.GetInt("music") == 1)//if music is on continue the paused music
        {
            backGroundSound.UnPause();
        }
        StartCoroutine(CountingResume());//counting for resume
    }

    /// <summary>
    /// Shows a rewarded video through the ad service. Only a finished video revives the player; a
    /// skipped or failed one leaves the game over as it is.
    /// </summary>
    public void ShowRewardedVideo()//put shield video ad button
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;//the service reports how the video ended
        Advertisement.Show("rewardedVideo", options);
    }

    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)//player watched the whole video
        {
            adWatched = true;
            SavePlayer();
        }
    }

    /// <summary>
    /// Toggles a sample "x3 circleBlue" challenge for the tutorial. An empty count text is read as
    /// hidden.
    /// </summary>
    public void TutorialHelping()//tutorial text
    {
        if (challengeText1.text == string.Empty)//on
        {
            challengeImage1.sprite = mainAtlas.GetSprite("circleBlue");
            challengeImage1.color = Color.white;
            challengeText1.text = "x3";
        }
        else//off
        {
            challengeImage1.color = Color.clear;
            challengeText1.text = string.Empty;
        }
    }
}
