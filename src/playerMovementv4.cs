/*
 * Moves a rigidbody player relative to a gravity direction read each step from the GravityTimer on
 * "_Gravity Control". OnCollisionStay sorts contacts into floor contacts, which set grounded, and
 * side contacts; a side contact whose normal matches a sideways axis adds the reversed normal to
 * list. Update jumps only while grounded. FixedUpdate builds the input velocity, lets movement4
 * remove components that push into a recorded wall, then clears grounded, sideCollision and list.
 * Unity runs collision callbacks after each physics step, so these flags describe the previous
 * step's contacts and last until the end of the next FixedUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

public class playerMovementv4 : MonoBehaviour
{
    private Rigidbody rb;
    private bool grounded;
    private bool sideCollision;
    [SerializeField] private AudioSource jumpSound;

    private GravityTimer timer;
    public LayerMask m_LayerMask;

    private UnityEngine.SceneManagement.Scene scene;
    [SerializeField] private float movementSpeed = 8.5f;
    [SerializeField] private float jumpPower = 10f;
    private float maxChange = 5f;
    [SerializeField] private Vector3 lastPosition;
    [SerializeField] private Vector3 currentPosition;
    [SerializeField] private Vector3 lastVelocity;
    [SerializeField] private Vector3 velocity;
    /// <summary>
    /// Set each step to the four axes perpendicular to the gravity axis; contact normals are
    /// matched against these to detect walls.
    /// </summary>
    [SerializeField] private Vector3[] directions;
    [SerializeField] private Vector3 inputVector;
    /// <summary>
    /// Axis-aligned directions pointing into surfaces the player touches sideways, each stored
    /// once. OnCollisionStay fills it and the end of every FixedUpdate empties it.
    /// </summary>
    [SerializeField] private List<Vector3> list = new List<Vector3>();

    // Start is called before the first frame update
    void Start()
    {
        scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        rb = GetComponent<Rigidbody>();
        rb.freezeRotation = true;
        // Every gravity switch in this class reads timer.direction, so Start throws here if the
        // "_Gravity Control" object or its component is missing.
        timer = GameObject.Find("_Gravity Control").GetComponent<GravityTimer>();
        lastPosition = GetComponent<Transform>().position;

        // Looks through this object and its active children for an AudioSource on an object named
        // "Audio - Jump". If several match, the last one wins; if none match, the Inspector value
        // stays.
        AudioSource[] sounds = GetComponentsInChildren<AudioSource>();
        foreach (AudioSource sound in sounds) {
            if(sound.gameObject.name == "Audio - Jump") {
                jumpSound = sound;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        //Setting the player on the ground and jump sfx
        if (Input.GetButtonDown("Jump") && grounded)
        {
            jumpSound.Play();
            if (grounded)
            {
                // The whole velocity is replaced with jumpPower along the axis opposite to
                // gravity; for example, DOWN gives (0, 10, 0) with the default power. FixedUpdate
                // then refills the two sideways components from input.
                switch (timer.direction)
                {
                    // Jumping for each direction of the player
                    case Gravity.floor.DOWN:
                        rb.velocity = Vector3.up * jumpPower;
                        break;
                    case Gravity.floor.UP:
                        rb.velocity = Vector3.down * jumpPower;
                        break;
                    case Gravity.floor.LEFT:
                        rb.velocity = Vector3.right * jumpPower;
                        break;
                    case Gravity.floor.RIGHT:
                        rb.velocity = Vector3.left * jumpPower;
                        break;
                    case Gravity.floor.BACK:
                        rb.velocity = Vector3.back * jumpPower;
                        break;
                }
            }
        }
    }

    void FixedUpdate()
    {
        // Position and velocity are shifted into their last* fields each step so movement3 can
        // compare consecutive steps.
        lastPosition = currentPosition;
        currentPosition = GetComponent<Transform>().position;
        lastVelocity = velocity;
        velocity = rb.velocity;
        // Each case keeps the rigidbody's current speed along the gravity axis, so falls and jumps
        // continue. It sets the other two axes from input times movementSpeed. For example, DOWN
        // with Horizontal 1, Vertical 0 and a fall speed of -3 gives (8.5, -3, 0).
        switch (timer.direction)
        {  
            //Moving the player based off the direction gravity is facing
            case Gravity.floor.DOWN:
                directions = new[] { Vector3.forward, Vector3.back, Vector3.left, Vector3.right };
                inputVector = new Vector3(Input.GetAxis("Horizontal") * movementSpeed, rb.velocity.y, Input.GetAxis("Vertical") * movementSpeed);
                break;
            case Gravity.floor.UP:
                directions = new[] { Vector3.forward, Vector3.back, Vector3.left, Vector3.right };
                inputVector = new Vector3(Input.GetAxis("Horizontal") * movementSpeed, rb.velocity.y, Input.GetAxis("Vertical") * movementSpeed);
                break;
            case Gravity.floor.LEFT:
                directions = new[] { Vector3.forward, Vector3.back, Vector3.up, Vector3.down };
                // Under LEFT gravity Horizontal is negated, so the same key moves the player the
                // opposite way along y compared with RIGHT.
                inputVector = new Vector3(rb.velocity.x, Input.GetAxis("Horizontal") * -movementSpeed, Input.GetAxis("Vertical") * movementSpeed);
                break;
            case Gravity.floor.RIGHT:
                directions = new[] { Vector3.forward, Vector3.back, Vector3.up, Vector3.down };
                inputVector = new Vector3(rb.velocity.x, Input.GetAxis("Horizontal") * movementSpeed, Input.GetAxis("Vertical") * movementSpeed);
                break;
            case Gravity.floor.BACK:
                directions = new[] { Vector3.up, Vector3.down, Vector3.left, Vector3.right };
                inputVector = new Vector3(Input.GetAxis("Horizontal") * movementSpeed, Input.GetAxis("Vertical") * movementSpeed, rb.velocity.z);
                break;
        }
        // movement4 must run before the reset below so that it sees the contacts collected since
        // the last step.
        movement4();

        grounded = false;
        sideCollision = false;
        list.Clear();

    }
    
    /// <summary>
    /// Raycast-based blocking: casts 0.6 units along each of the four directions. Any hit sets
    /// canMove to false and zeroes the input component that heads toward the hit.
    /// </summary>
    private void movement3()
    {
        bool canMove = true;
        for (int i = 0; i < directions.Length; i++)
        {
            RaycastHit hit;
            if (Physics.Raycast(this.transform.position, directions[i], out hit, 0.6f))
            {
                canMove = false;
                if (hit.collider != null) //Hit some object
                {
                    
                    if (directions[i].x * inputVector.x != 0)
                    {
                        if (directions[i].x * inputVector.x > 0f) //Check if they are in the same direction
                        {
                            inputVector.x = 0f;
                        }
                    }
                    else if (directions[i].y * inputVector.y != 0)
                    {
                        if (directions[i].y * inputVector.y > 0f)
                        {
                            inputVector.y = 0f;
                        }
                    }
                    else if (directions[i].z * inputVector.z != 0)
                    {
                        if (directions[i].z * inputVector.z > 0f)
                        {
                            inputVector.z = 0f;
                        }
                    }
                }
            }
            // Velocity is assigned on every loop pass, so the final value reflects all four rays.
            rb.velocity = inputVector;
        }


        if (sideCollision)
        {
            Debug.Log("Collision");
        }

        if (!grounded)
        {
            // Check if there is nothing in front of the player and the player has collided with the wall.
            // If this condition is true then it will cease moving the player when jumping up aganist the wall
            if (canMove && sideCollision)
            {
                Debug.Log("No Collisions, force and wall are in the same direction.");
                rb.velocity = new Vector3(0, 0, 0);
                rb.AddForce(Physics.gravity, ForceMode.Force);
            }

            // Picks up the distance from the current position and last position
            float distance = Vector3.Distance(currentPosition, lastPosition);

            // When the distance between positions is extremely small (meaning no forces being applied on the player)
            // The player will stop adding force which causes objects that colliding with the player to react. Ex. Standing ontop of box but colliding with its edge > Box moves a little bit downward from the player weight > Player then drops.
            // To prevent this the player has to have more weight than the cube (for now).
            if (distance < 0.0001f && distance > 0f && !canMove)
            {
                // Example: a step of 0.00005 units with a ray hit and a |velocity.y| of 0.00003
                // restores lastVelocity and adds gravity as an acceleration.
                float[] arr = new float[3];
                arr[0] = Mathf.Abs(velocity.x);
                arr[1] = Mathf.Abs(velocity.y);
                arr[2] = Mathf.Abs(velocity.z);
                bool declareChange = false;
                // Prevents crazy jumps on the player and keeps gravity consistent with force being applied.
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i] < 0.0001f && arr[i] > 0f)
                    {
                        declareChange = true;
                    }
                }

                if (declareChange)
                {
                    rb.velocity = lastVelocity;
                    rb.AddForce(Physics.gravity, ForceMode.Acceleration);
                    velocity = lastVelocity;


                }
            }
        }
    }
    /// <summary>
    /// Zeroes each input component that points into a recorded wall. Entries are axis unit vectors,
    /// so only one product is nonzero per entry. Example: a wall on the +x side gives the contact
    /// normal (-1,0,0), stored as (1,0,0). An input x of 8.5 gives a product of 8.5 &gt; 0 and is
    /// zeroed, while -8.5, moving away, is kept.
    /// </summary>
    private void movement4()
    {
        bool canMove = true;
        // With no side contacts the input vector is applied unchanged.
        if (list.Count > 0)
        {
            canMove = false;
            for (int i = 0; i < list.Count; i++)
            {
                Debug.Log(i + ": " + list[i].x);
                if (list[i].x * inputVector.x != 0)
                {
                    if (list[i].x * inputVector.x > 0f) //Check if they are in the same direction
                    {
                        inputVector.x = 0f;
                    }
                }
                else if (list[i].y * inputVector.y != 0)
                {
                    if (list[i].y * inputVector.y > 0f)
                    {
                        inputVector.y = 0f;
                    }
                }
                else if (list[i].z * inputVector.z != 0)
                {
                    if (list[i].z * inputVector.z > 0f)
                    {
                        inputVector.z = 0f;
                    }
                }
            }
        }
        rb.velocity = inputVector;
    }
    private float CalculateJumpVerticalSpeed()
    {
        return Mathf.Sqrt(4 * Physics.gravity.y);
    }

    /// <summary>
    /// Draws a thin red 0.8 by 0.8 box 0.6 units above the player in the Scene view.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position + new Vector3(0,0.6f,0), new Vector3(0.8f, 0.01f, 0.8f));
    }
    private void OnCollisionStay(Collision collision)
    {
        if (rb.IsSleeping())
        {
            rb.WakeUp();
        }
        // The floor normal is the player's axis pointing away from gravity, such as transform.up
        // for DOWN and -transform.forward for BACK. transform.up also stands for any direction the
        // switch does not list.
        Vector3 Normal = transform.up;
        switch (timer.direction)
        {
            case Gravity.floor.DOWN:
                Normal = transform.up;
                break;
            case Gravity.floor.UP:
                Normal = -(transform.up);
                break;
            case Gravity.floor.LEFT:
                Normal = transform.right;
                break;
            case Gravity.floor.RIGHT:
                Normal = -transform.right;
                break;
            case Gravity.floor.BACK:
                Normal = -transform.forward;
                break;
        }

        foreach (ContactPoint contact in collision.contacts)
        {
            // Vector3 == allows only a tiny difference, so a sloped contact does not count as
            // floor. It also matches no direction, which leaves count at 0 and sets sideCollision
            // without adding anything to list.
            if (contact.normal == Normal)
            {
                grounded = true;
            }
            else
            {


                int count = 0;
                for (int i = 0; i < directions.Length; i++)
                {
                    if (directions[i] == contact.normal)
                    {
                        count++;
                        Debug.Log(directions[i]);
                        // The normal points out of the wall toward the player, so its negation
                        // points into the wall. Contains stops several contacts on one face from
                        // adding duplicates.
                        if (!list.Contains(-1f * directions[i]))
                        {
                            list.Add(-1f * directions[i]);

                        }
                    }

                }
                if (count > 1)
                {
                    Debug.Log("2 case");
                }
                else
                {
                    // Set for side contacts and for sloped contacts that match no direction;
                    // movement3 reads it.
                    sideCollision = true;
                }
            }
        }
    }
}
