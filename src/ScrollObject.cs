using UnityEngine;

public class ScrollObject : MonoBehaviour
{
    private Rigidbody2D rgbd;
    public float rotationSpeed = 1500f;

    // Start is called before the first frame update
    void Start()
    {
        rgbd = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Velocity is scaled by deltaTime, so scrollSpeed is per step; 200 during power mode.
        rgbd.velocity = Vector2.down * GameControl.instance.scrollSpeed*Time.deltaTime;
        rgbd.angularVelocity = rotationSpeed*Time.deltaTime;
    }
}
