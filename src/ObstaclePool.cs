/*
 * Spawns the falling obstacles in the game scene. Start measures the usable screen half-width,
 * plays a short touch-hint animation, then picks a path. If PlayerPrefs "tutorial" is not 1 it
 * runs the scripted tutorial, otherwise it starts the endless spawn loop. The tutorial itself
 * starts the spawn loop and the challenge when it ends. Every spawn pairs a columnPrefabs entry
 * with the obstacleImage sprite at the same index, so the two arrays must stay aligned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class ObstaclePool : MonoBehaviour
{
    public GameObject[] columnPrefabs;
    
    /// <summary>
    /// Seconds between spawns. Each wave subtracts poolRate down to a floor of 0.7, so from 2.5 it
    /// takes (2.5 - 0.7) / 0.001 = 1800 waves to reach the floor.
    /// </summary>
    public float spawnRate = 2.5f;
    private float poolRate = 0.001f;
    /// <summary>
    /// Each entry picks a prefab and sprite index. Only the first lengthObs entries are drawn from,
    /// so GameControl.poolLength controls which obstacles can appear.
    /// </summary>
    private short[] spawnOrder = { 0, 9, 7, 14, 2, 8, 5, 15, 3, 10, 4, 13, 1, 11, 6, 12 };
    
    private float screenWidth;
    private int lengthObs;
    /// <summary>
    /// Same order as the first 16 names in PlayerControl.snakeImage, so an obstacle's index also
    /// names the matching head sprite.
    /// </summary>
    private string[] obstacleImage = {
        "circleBlue","circleGreen","circleRed","circleYellow","squareBlue","squareGreen","squareRed",
	"squareYellow","starBlue","starGreen","starRed","starYellow","triangleBlue","triangleGreen","triangleRed",
	"triangleYellow",
    };
    public Text tutorialMainText;

    [SerializeField]
    private GameObject tutorialNextButton;
    [SerializeField]
    private GameObject tutorialArrow;
    int tutorialManager;
    [SerializeField]
    private GameObject challengeBack;

    [SerializeField]
    private SpriteAtlas mAtlas;

    [SerializeField]
    private GameObject touchTut;


    void Start()
    {
        // World x of the right screen edge minus a 0.3 margin. Spawns use the symmetric range
        // -screenWidth to screenWidth, which relies on the camera being centred on x 0.
        screenWidth = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x-0.3f;

        // The hint is tilted 18 degrees; touchSlide sweeps it sideways and destroys it after about
        // five seconds.
        GameObject touchHint =  Instantiate(touchTut, new Vector2(0, -1.75f), Quaternion.Euler(0f,0f,18f));
        StartCoroutine(touchSlide(touchHint.GetComponent<Rigidbody2D>()));

        if (!PlayerPrefs.HasKey("tutorial"))
        {
            PlayerPrefs.SetInt("tutorial", 0);
        }

        if(PlayerPrefs.GetInt("tutorial") == 1)
        {
            tutorialMainText.text = "Touch & Move finger";
            StartCoroutine(BranchWaves());
        }
        else
        {
            StartCoroutine(Tutorial());
        }
    }

    IEnumerator BranchWaves()
    {
        yield return new WaitForSeconds(3f);
        tutorialMainText.text = string.Empty;

        // Re-reads the pool size every wave so GameControl can widen it during play. Clamping to
        // columnPrefabs.Length keeps rand inside both arrays, because the integer Random.Range
        // excludes its upper bound.
        while (!GameControl.instance.gameOver)
        {
            lengthObs = GameControl.instance.poolLength;
            if (lengthObs > columnPrefabs.Length)
            {
                lengthObs = columnPrefabs.Length;
            }
            int rand = Random.Range(0, lengthObs);
            float spawnX = Random.Range(-screenWidth, screenWidth);
            float spawnY = 5.1f;

            GameObject clone = Instantiate(columnPrefabs[spawnOrder[rand]],
                new Vector2(spawnX, spawnY), Quaternion.identity);

            clone.GetComponent<SpriteRenderer>().sprite = mAtlas.GetSprite(obstacleImage[spawnOrder[rand]]);

            spawnRate -= poolRate;
            if (spawnRate < 0.7f)
            {
                spawnRate = 0.7f;
            }
            yield return new WaitForSeconds(spawnRate);
        }
    }

    IEnumerator Tutorial()
    {
        GameControl.instance.pauseButton.SetActive(false);
        challengeBack.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        tutorialMainText.text = "Touch & Move your finger to move";
        yield return new WaitForSeconds(3f);
        tutorialMainText.text = string.Empty;
        yield return new WaitForSeconds(2f);
        tutorialMainText.text = "Don't Swipe the screen,\nhold the touch & move finger smoothly";
        tutorialNextButton.SetActive(true);
        // With timeScale 0, WaitForSeconds (scaled time) does not advance, so the coroutine halts
        // here until NextButtonClicked restores 1. Every later pause follows the same pattern.
        Time.timeScale = 0f;
        yield return new WaitForSeconds(4f);
        float spawnY = 5.1f;
        tutorialMainText.text = string.Empty;
        // The first sample is obstacleImage[9] ("starGreen"), placed at the centre.
        GameObject clone = Instantiate(
                           columnPrefabs[9],
                new Vector2(0, spawnY), Quaternion.identity);
        clone.GetComponent<SpriteRenderer>().sprite = mAtlas.GetSprite(obstacleImage[9]);
        yield return new WaitForSeconds(1.5f);
        tutorialNextButton.SetActive(true);
        Time.timeScale = 0f;
        tutorialMainText.text = "collect this item by touching head";
        yield return new WaitForSeconds(3f);

        // The next obstacle shares the head's shape. If the player took the green star, the head
        // is a green star and "starRed" (10) appears. Otherwise the head is still the blue circle
        // set in PlayerControl.Start and "circleRed" (2) appears.
        if (PlayerControl.playerInstance.headColor == "green")
        {
            clone = Instantiate(columnPrefabs[10],
                new Vector2(-1.5f, spawnY), Quaternion.identity);
            clone.GetComponent<SpriteRenderer>().sprite = mAtlas.GetSprite(obstacleImage[10]);
        }
        else
        {
            clone = Instantiate(columnPrefabs[2],
               new Vector2(-1.5f, spawnY), Quaternion.identity);
            clone.GetComponent<SpriteRenderer>().sprite = mAtlas.GetSprite(obstacleImage[2]);
        }
        tutorialMainText.text = string.Empty;
        yield return new WaitForSeconds(1.5f);
        tutorialNextButton.SetActive(true);
        Time.timeScale = 0f;
        tutorialMainText.text = "Similar Shapes,\nDon't collect";
        yield return new WaitForSeconds(3f);

        // The next obstacle shares the head's color: "triangleGreen" (13) for a green head, or
        // "squareBlue" (4) for the starting blue head.
        if (PlayerControl.playerInstance.headColor == "green")
        {
            clone = Instantiate(columnPrefabs[13],
                new Vector2(1.5f, spawnY), Quaternion.identity);
            clone.GetComponent<SpriteRenderer>().sprite = mAtlas.GetSprite(obstacleImage[13]);
        }
        else
        {
            clone = Instantiate(columnPrefabs[4],
               new Vector2(1.5f, spawnY), Quaternion.identity);
            clone.GetComponent<SpriteRenderer>().sprite = mAtlas.GetSprite(obstacleImage[4]);
        }
        tutorialMainText.text = string.Empty;
        yield return new WaitForSeconds(1.5f);
        tutorialNextButton.SetActive(true);
        Time.timeScale = 0f;
        tutorialMainText.text = "Similar Colors,\nDon't collect";
        yield return new WaitForSeconds(3f);
        tutorialMainText.text = string.Empty;
        yield return new WaitForSeconds(1.5f);
        tutorialArrow.SetActive(true);
        // Places and turns the arrow in local UI coordinates to point at the power bar.
        tutorialArrow.transform.localPosition = new Vector3(-250f,350f,0f);
        tutorialArrow.transform.localRotation = Quaternion.Euler(0f, 0f, 135f);
        tutorialNextButton.SetActive(true);
        tutorialMainText.text = "Fill this powerbar,\nand get special power";
        Time.timeScale = 0f;
        yield return new WaitForSeconds(0.2f);
        tutorialMainText.text = string.Empty;
        tutorialArrow.SetActive(false);
        challengeBack.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        tutorialArrow.SetActive(true);
        tutorialArrow.transform.localPosition = new Vector3(-100f, 450f, 0f);
        tutorialArrow.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
        tutorialArrow.transform.localScale = new Vector3(1f, 1f, 1f);
        tutorialNextButton.SetActive(true);
        tutorialMainText.text = "Complete this challenge to unlock new features";
        // Called once before this pause and once after it.
        GameControl.instance.TutorialHelping();
        Time.timeScale = 0f;
        yield return new WaitForSeconds(0.2f);
        tutorialMainText.text = string.Empty;
        GameControl.instance.TutorialHelping();
        tutorialArrow.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        tutorialMainText.text = "You're ready,\nLet's go";
        GameControl.instance.pauseButton.SetActive(true);
        yield return new WaitForSeconds(2f);
        tutorialMainText.text = string.Empty;
        StartCoroutine(BranchWaves());
        StartCoroutine(GameControl.instance.NewChallenge());
        // The done flag is written only after the full script, so leaving mid-tutorial replays it
        // next time.
        PlayerPrefs.SetInt("tutorial", 1);
    }

    /// <summary>
    /// Moves the hint at 2 units per second, reversing direction past x 1.5 or -1.5. The timer adds
    /// scaled deltaTime each frame, so it stops after five seconds of unpaused time.
    /// </summary>
    IEnumerator touchSlide(Rigidbody2D rb2d)
    {
        int speed = 1;
        float counter =0f;
        while (counter<5f)
        {
            rb2d.velocity = new Vector2(speed * 2f, 0f);
            if (rb2d.transform.position.x > 1.5f)
            {
                speed = -1;
            }
            else if (rb2d.transform.position.x < -1.5f)
            {
                speed = +1;
            }
            counter += Time.deltaTime;
            yield return 0;
        }
        Destroy(rb2d.gameObject);
    }

    /// <summary>
    /// Resumes scaled time, which releases whichever tutorial wait is paused.
    /// </summary>
    public void NextButtonClicked()
    {
        Time.timeScale = 1f;
        tutorialNextButton.SetActive(false);
    }
}
