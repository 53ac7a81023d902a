using UnityEngine;

/// <summary>
/// Drives the player through the Rigidbody, relative to the floor named by GravityTimer.direction.
/// OnCollisionStay sets grounded and sideCollision, and they are cleared at the end of each
/// FixedUpdate.
/// </summary>
public class playerMovementv3 : MonoBehaviour
{
    private Rigidbody rb;
    private bool grounded;
    private bool sideCollision;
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
    [SerializeField] private Vector3[] directions;
    [SerializeField] private Vector3 inputVector;

    // Start is called before the first frame update
    void Start()
    {
        scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        rb = GetComponent<Rigidbody>();
        // Physics never turns the body, so the transform axes used for floor normals in
        // OnCollisionStay keep their starting orientation.
        rb.freezeRotation = true;
        // The scene must contain an object named "_Gravity Control" with a GravityTimer. Otherwise
        // Find returns null and this line throws.
        timer = GameObject.Find("_Gravity Control").GetComponent<GravityTimer>();
        lastPosition = GetComponent<Transform>().position;
    }

    // Update is called once per frame
    void Update()
    {
        // Jump is read in Update because GetButtonDown is true for one rendered frame only.
        // grounded holds whatever the physics callbacks set since the last FixedUpdate.
        if (Input.GetButtonDown("Jump") && grounded && grounded)
        {
            // Each case sets the whole velocity away from the current floor. Sideways speed is
            // lost until the next FixedUpdate rebuilds it from input.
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
    void FixedUpdate()
    {
        // The old value is shifted before the new one is read, so lastPosition and currentPosition
        // are always one physics step apart for the distance test below.
        lastPosition = currentPosition;
        currentPosition = GetComponent<Transform>().position;
        lastVelocity = velocity;
        velocity = rb.velocity;
        // The axis along gravity keeps the body's own velocity so gravity and jumps carry on, and
        // input drives the other two. Example, DOWN with Horizontal 1 and Vertical 0: (8.5, vy,
        // 0).
        switch (timer.direction)
        {
            // Moving the player based off the direction gravity is facing
            case Gravity.floor.DOWN:
                // The four directions at right angles to gravity, probed for walls and matched
                // against side contact normals.
                directions = new[] { Vector3.forward, Vector3.back, Vector3.left, Vector3.right };
                inputVector = new Vector3(Input.GetAxis("Horizontal") * movementSpeed, rb.velocity.y, Input.GetAxis("Vertical") * movementSpeed);
                break;
            case Gravity.floor.UP:
                directions = new[] { Vector3.forward, Vector3.back, Vector3.left, Vector3.right };
                inputVector = new Vector3(Input.GetAxis("Horizontal") * movementSpeed, rb.velocity.y, Input.GetAxis("Vertical") * movementSpeed);
                break;
            case Gravity.floor.LEFT:
                directions = new[] { Vector3.forward, Vector3.back, Vector3.up, Vector3.down };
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
        // This runs before the flags are cleared, so it sees the contacts reported during the
        // previous physics step.
        movement3();
        grounded = false;
        sideCollision = false;
    }
    private void movement3()
    {
        bool canMove = true;
        // A hit within 0.6 units zeroes only the input component that points into that side.
        // Example: a ray toward Vector3.right hits with input.x = 8.5, the product is 8.5 > 0, so
        // x becomes 0. With input.x = -8.5 the value is kept.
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
            // Velocity is written on every pass, so only the value after the last direction stays.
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
                float[] arr = new float[3];
                arr[0] = Mathf.Abs(velocity.x);
                arr[1] = Mathf.Abs(velocity.y);
                arr[2] = Mathf.Abs(velocity.z);
                bool declareChange = false;
                // Prevents crazy jumps on the player and keeps gravity consistent with force being applied.
                for (int i = 0; i < arr.Length; i++)
                {
                    // Any velocity component that is tiny but not zero triggers restoring the
                    // previous step's velocity.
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

    private float CalculateJumpVerticalSpeed()
    {
        return Mathf.Sqrt(4 * Physics.gravity.y);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // The flat box sits 0.6 units above the player, the same length as the side rays.
        Gizmos.DrawWireCube(transform.position + new Vector3(0, 0.6f, 0), new Vector3(0.8f, 0.01f, 0.8f));
    }
    private void OnCollisionStay(Collision collision)
    {
        // A sleeping body is not simulated. Waking it keeps contacts and velocity updates coming.
        if (rb.IsSleeping())
        {
            rb.WakeUp();
        }
        // The floor normal points away from gravity. For example, DOWN gives transform.up.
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
            // Unity's Vector3 == is a near-exact comparison, so only contacts aligned with the
            // floor axis count as ground. Sloped contacts fall to the side branch.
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
                    }

                }
                // Every contact that is not the floor sets sideCollision unless more than one
                // direction matched. A normal matching none of the directions still sets it.
                if (count > 1)
                {
                    Debug.Log("2 case");
                }
                else
                {
                    sideCollision = true;
                }
            }
        }
    }
}
