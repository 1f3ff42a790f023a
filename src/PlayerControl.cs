/*
 * Controls the snake. The head follows the first touch horizontally, each body segment eases
 * toward a point just below the one ahead, and triggers tagged "object" lead to either a pickup or
 * death. The static playerInstance exposes headShape and headColor, which MyProperties and
 * ObstaclePool read. A pickup copies the obstacle's shape, color and sprite to the head and fills
 * the power bar. At maxPowerCount, GameControl.scrollSpeed is raised until the bar drains.
 * Segments are children of the head's parent, and child index 1 to beginSize addresses them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later instance destroys itself in Awake.
    /// </summary>
    public static PlayerControl playerInstance;
    
    [SerializeField]
    private GameObject[] bodyPrefab;
    private bool hasTail;
    /// <summary>
    /// Must already hold one entry before Start. AddBodyPart places each new part below the last
    /// entry, and Move treats entry 0 as the leader of segment 1.
    /// </summary>
    public List<Transform> BodyParts = new List<Transform>();    
    /// <summary>
    /// Used only to scale snakeSpeed in Start: 10 / 0.0000001 gives 1e8.
    /// </summary>
    public float minDistance = 0.0000001f;
    public int beginSize;
    public float snakeSpeed = 10f;
    public float rotationSpeed = 50f;
    
    private float dis;
    private float maxWidth;
    private Camera cam;
    private Vector2 tapPosition;
    private Transform curBodyPart;
    private Transform preBodyPart;
    public string headShape;
    public string headColor;
    private Rigidbody2D activeHeadRigid;
    public ParticleSystem part;
    private Animator anim;
    private SpriteRenderer imgAnim;
    private Color blue, green, red, yellow;
    private Touch touch;
    private float T;
    private int i;

    /// <summary>
    /// Horizontal velocity is 3 times the x gap to the finger. Tilt is -15 degrees per unit of gap,
    /// so a gap of 1 gives -15 degrees.
    /// </summary>
    private float snakeMovementSpeed = 3f;
    private float snakeRotationSpeed = -15f;
    
    public Slider powerBar;
    private int powerCount;
    /// <summary>
    /// Number of pickups needed to trigger the power-up.
    /// </summary>
    public int maxPowerCount = 20;
    
    private int activatedSkin;

    [SerializeField]
    private SpriteAtlas mainAtlas;


    /// <summary>
    /// The first 16 names line up with ObstaclePool's obstacleImage, so MyProperties.index selects
    /// the head sprite directly.
    /// </summary>
    private string[] snakeImage = { 
        "circleBlue","circleGreen","circleRed","circleYellow","squareBlue","squareGreen","squareRed",
	"squareYellow","starBlue","starGreen","starRed","starYellow","triangleBlue","triangleGreen","triangleRed",
	"triangleYellow","snakeBack","snakeBackDark","snakeBackLight"
    };

    [SerializeField]
    private AudioClip collisionSound;
    [SerializeField]
    private AudioClip collisionDieSound;
    private bool canPlayAudio;

    #region Unity Functions
    void Awake()
    {
        if(playerInstance == null)
        {
            playerInstance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        if(cam==null)
        {
            cam = Camera.main;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        activeHeadRigid = GetComponent<Rigidbody2D>();
        activatedSkin = PlayerPrefs.GetInt("activatedSkin");
        // Skins 3 and 4 build beginSize - 3 segments from prefab 0 plus a three-part tail from
        // prefab 2, so beginSize 10 gives 7 + 3. Other skins use their own prefab for every
        // segment. hasTail switches on the tail recoloring.
        if(activatedSkin==3 || activatedSkin==4)
        {
            for (int i = 0; i < beginSize-3; i++)
            {
                AddBodyPart(0);
            }
            for (int i = 0; i < 3; i++)
            {
                AddBodyPart(2);
            }
            hasTail = true;
        }
        else
        {
            for (int i = 0; i < beginSize; i++)
            {
                AddBodyPart(activatedSkin);
            }
            hasTail = false;
        }
        Vector3 screensize = new Vector3(Screen.width, Screen.height, 0);
        Vector3 max = cam.ScreenToWorldPoint(screensize);
        // Resets the head to the blue circle, matching the initial strings Collision compares
        // against.
        gameObject.GetComponent<SpriteRenderer>().sprite = mainAtlas.GetSprite(snakeImage[0]);
        headShape = "circle";
        headColor = "blue";

        float width = GetComponent<Renderer>().bounds.extents.x;
        // Right screen edge in world units minus the head's half-width, so the clamp in Move keeps
        // the whole head on screen.
        maxWidth = max.x - width;
        anim = transform.GetChild(0).GetComponent<Animator>();
        imgAnim = transform.GetChild(0).GetComponent<SpriteRenderer>();
        blue = new Color(100.0f / 255.0f, 242.0f / 255.0f, 1, 1);
        green = new Color(83.0f / 255.0f, 246.0f / 255.0f, 100.0f / 255.0f, 1);
        red = new Color(1, 100.0f / 255.0f, 100.0f / 255.0f, 1);
        yellow = new Color(220.0f / 255.0f, 1, 0, 1);
        snakeSpeed = snakeSpeed / minDistance;

        // Read once, so the menu's audio toggle affects only later game scenes.
        if (PlayerPrefs.GetInt("audio") == 1)
        {
            canPlayAudio = true;
        }
        else
        {
            canPlayAudio = false;
        }
    }
    // Update is called once per frame
    void FixedUpdate()
    {
        if(!GameControl.instance.gameOver)
        Move();     
    }
    #endregion Unity Functions
    #region Manual Functions
    private void Move()
    {

        if (Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);
            // Only the Moved phase steers. A finger held still keeps the last velocity, and
            // lifting it stops the head.
            if (touch.phase == TouchPhase.Moved)
            {
                tapPosition = cam.ScreenToWorldPoint(touch.position);
                // Touches at world y 4 or above are ignored for steering.
                if (tapPosition.y < 4)
                {
                    activeHeadRigid.velocity = new Vector2((tapPosition.x - transform.position.x) * snakeMovementSpeed, 0);
                    transform.rotation = Quaternion.Euler(0f, 0f, snakeRotationSpeed * (tapPosition.x - transform.position.x));
                }
            }
        }
        else
        {
            activeHeadRigid.velocity = Vector2.zero;
            // Eases the tilt back 10% toward upright each physics step.
            transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.identity,0.1f);
        }

        transform.position = new Vector2(Mathf.Clamp(transform.position.x, -maxWidth, maxWidth), transform.position.y);

        preBodyPart = transform;
        for (i = 1; i <= beginSize; i++)
        {
            curBodyPart = BodyParts[i];
            preBodyPart = BodyParts[i - 1];
            dis = Vector2.Distance(preBodyPart.position, curBodyPart.position);
            // With snakeSpeed at 1e8, even a gap of 0.001 at a 0.02 step gives 2000, so T is
            // nearly always capped at 0.5 and each segment covers half its gap per step.
            T = Time.deltaTime * dis * snakeSpeed;
            if (T > 0.5f) T = 0.5f;
            curBodyPart.position = Vector3.Slerp(
                curBodyPart.position,
                new Vector2(preBodyPart.position.x, preBodyPart.position.y-0.2f),
                T
                );
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        
        if (other.tag == "object")
        {
            StartCoroutine(CollisionDetection(other));
        }
    }

    IEnumerator CollisionDetection(Collider2D other)
    {
        // Destroy is deferred to the end of the frame, so the MyProperties read below still works.
        Destroy(other.gameObject);
        MyProperties temp = other.gameObject.GetComponent<MyProperties>();
        // A full power count makes every hit a pickup, so obstacles cannot kill the snake during
        // the power-up. This lasts until PowerDown resets the count.
        if (temp.Collision() || powerCount >= maxPowerCount)
        {
            // Each yield spreads the remaining work over following frames.
            yield return 0;
            SetItems(temp);
            GameControl.instance.SnakeScored();
            yield return 0;
            if (canPlayAudio)
            {
                AudioSource.PlayClipAtPoint(collisionSound, transform.position);
            }
            yield return 0;
            if (hasTail)
            {
                ChangeTailColor(activatedSkin);
            }
            yield return 0;
            powerCount++;
            // powerCount keeps rising past the maximum during the power-up. The bar stops at the
            // maximum, and the == test fires the power-up only once.
            if (powerCount <= maxPowerCount)
            {
                powerBar.value = powerCount;
            }
            if (powerCount == maxPowerCount)
            {
                // Saves the current scroll speed so PowerDown can restore it.
                float temporarySpeed = GameControl.instance.scrollSpeed;
                GameControl.instance.scrollSpeed = 200f;
                SnakeBackPowerUpAnim("snakeBackPower");
                StartCoroutine(PowerDown(temporarySpeed));
            }
        }
        else
        {
            yield return 0;
            StartCoroutine(PlayerDie());
            yield return 0;
            if (canPlayAudio)
            {
                AudioSource.PlayClipAtPoint(collisionDieSound, Vector3.zero);
            }
        }
        // Reports the obstacle index to GameControl on both outcomes.
        GameControl.instance.ChallengeObject(temp.index);
    }

    /// <summary>
    /// Triggers the animation on segments 1 up to beginSize - tailLength. With beginSize 10 and a
    /// tail skin, that covers segments 1 to 7.
    /// </summary>
    private void SnakeBackPowerUpAnim(string snakeAnimString)
    {
        int tailLength = 0;
        if (activatedSkin == 3 || activatedSkin == 4)
        {
            tailLength = 3;
        }
        for (int i = 1; i != beginSize + 1 - tailLength; i++)
        {
            transform.parent.GetChild(i).GetComponent<Animator>().SetTrigger(snakeAnimString);
        }
    }

    /// <summary>
    /// Drains 0.4 every 0.2 seconds, so a bar at 20 takes 50 steps, about 10 seconds. The count
    /// stays full for one more second after the speed is restored.
    /// </summary>
    IEnumerator PowerDown(float temporarySpeed)
    {
        while (powerBar.value != 0)
        {
            powerBar.value -= 0.4f;
            yield return new WaitForSeconds(0.2f);
        }
        GameControl.instance.scrollSpeed = temporarySpeed;
        SnakeBackPowerUpAnim("snakeBackIdle");
        yield return new WaitForSeconds(1f);
        powerCount = 0;
        powerBar.value = powerCount;
    }

    private void AddBodyPart(int index)
    {
        Transform tempTransform = Instantiate(bodyPrefab[index],
            new Vector2(
            BodyParts[BodyParts.Count - 1].position.x,
            BodyParts[BodyParts.Count - 1].position.y - 0.2f),
            BodyParts[BodyParts.Count - 1].rotation
            ).transform;
        // Parenting under the head's parent appends the segment as the last child, keeping child
        // order equal to BodyParts order.
        tempTransform.SetParent(transform.parent);
        BodyParts.Add(tempTransform);
    }

    private void SetItems(MyProperties temp)
    {
        headColor = temp.color;
        headShape = temp.shape;
        anim.SetTrigger("Collision");

        gameObject.GetComponent<SpriteRenderer>().sprite = mainAtlas.GetSprite(snakeImage[temp.index]);
        // Tints the head's child sprite with the new color and passes that tint on to the particle
        // start color.
        SetColor(imgAnim);
        ParticleSystem.MainModule settings = part.main;
        settings.startColor = imgAnim.color;
    }

    private void ChangeTailColor(int index)
    {
        Transform snake;
        snake = transform.parent;
        switch (index)
        {
            case 3:
                // Skin 3 gives all three tail segments (children beginSize down to beginSize - 2)
                // the head color.
                for (int i = beginSize; i > beginSize - 3; i--)
                {
                    SetColor(snake.GetChild(i).GetComponent<SpriteRenderer>());
                }
                break;
            case 4:
                int tail = beginSize;
                // Skin 4 shifts colors one step back. With beginSize 10, child 10 takes child 9's
                // color, then child 9 takes child 8's. After the loop, tail is 8 and child 8 gets
                // the head color.
                for (; tail > beginSize - 2; tail--)
                {
                    SetColor(snake.GetChild(tail).GetComponent<SpriteRenderer>(),
                        snake.GetChild(tail - 1).GetComponent<SpriteRenderer>().color);
                }
                SetColor(snake.GetChild(tail).GetComponent<SpriteRenderer>());
                break;
        }
    }

    IEnumerator PlayerDie()
    {
        activeHeadRigid.velocity = Vector2.zero;
        anim.SetTrigger("Die");
        // The head's child sprite takes the head color first, then every segment copies that tint.
        yield return 0;
        SetColor(imgAnim);
        yield return 0;
        for (int i = 1; i != beginSize + 1; i++)
        {
            transform.parent.GetChild(i).GetComponent<Animator>().SetTrigger("snakeBackDie");
            SpriteRenderer spriteRenderer =transform.parent.GetChild(i).GetComponent<SpriteRenderer>();
            spriteRenderer.color = imgAnim.color;
        }
        yield return new WaitForSeconds(0.5f);
        GameControl.instance.GameOverAction();
        // Deactivating the object also stops FixedUpdate and any coroutine still running on it,
        // such as PowerDown.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Reactivates the head and clears the death tint from every segment; the head's child sprite
    /// keeps its tint.
    /// </summary>
    public void SaveUsingAd()
    {
        gameObject.SetActive(true);
        for (int i = 1; i != beginSize + 1; i++) 
        {
            SpriteRenderer spriteRenderer = transform.parent.GetChild(i).GetComponent<SpriteRenderer>();
            spriteRenderer.color = Color.white;
        }
    }


    private void SetColor(SpriteRenderer bodypartImg)
    {
        switch (headColor)
        {
            case "blue":
                bodypartImg.color = blue;
                break;
            case "green":
                bodypartImg.color = green;
                break;
            case "red":
                bodypartImg.color = red;
                break;
            case "yellow":
                bodypartImg.color = yellow;
                break;
            // An unrecognised color name leaves the renderer's color unchanged.
            default:
                break;
        }
    }

    private void SetColor(SpriteRenderer bodypartImg,Color colors)
    {
        bodypartImg.color = colors;
    }
    #endregion Manual Functions
}
