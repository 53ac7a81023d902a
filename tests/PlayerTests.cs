/*
 * Builds a player as a scene would, from a Rigidbody, one of the two movement scripts and a child
 * jump sound under one gravity control object. It then feeds in axes, button presses and contacts
 * and checks the velocity that results. FixedUpdate sets 8.5 per input axis on the current floor's
 * plane and keeps the speed toward the floor. Update jumps only after a contact whose normal
 * matches that floor.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    private static GameObject Player<T>(Gravity.floor floor = Gravity.floor.DOWN) where T : MonoBehaviour, new()
    {
        // Only one gravity control is made per scene, and a second player in the same test reuses
        // it and its floor.
        if (GameObject.Find("_Gravity Control") == null)
        {
            Game.Add<GravityTimer>("_Gravity Control").direction = floor;
        }
        GameObject player = new GameObject("Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<T>();
        GameObject jump = new GameObject("Audio - Jump");
        jump.AddComponent<AudioSource>();
        jump.transform.SetParent(player.transform);
        // The jump child is attached before Start is sent, so it already exists when Start runs.
        player.SendMessage("Start");
        return player;
    }

    private static Collision Contact(Vector3 normal) =>
        new Collision { contacts = new[] { new ContactPoint { normal = normal } } };

    [Fact]
    public void V3MovesOnTheFloorJumpsWhenGroundedAndStopsAtAWallByRay()
    {
        Game.Load("Level 1");
        GameObject player = Player<playerMovementv3>();
        Rigidbody rb = player.GetComponent<Rigidbody>();
        rb.velocity = new Vector3(0f, -3f, 0f);
        Input.axes["Horizontal"] = 1f;
        player.SendMessage("FixedUpdate");
        // The fall speed of −3 is kept while x takes 8.5, and z stays 0 because there is no
        // Vertical input.
        Assert.Equal(new Vector3(8.5f, -3f, 0f), rb.velocity);

        Input.buttonsDown.Add("Jump");
        player.SendMessage("Update");
        // No contact has been reported yet, so the jump button alone changes nothing.
        Assert.Equal(new Vector3(8.5f, -3f, 0f), rb.velocity);
        player.SendMessage("OnCollisionStay", Contact(Vector3.up));
        player.SendMessage("Update");
        Assert.Equal(new Vector3(0f, 10f, 0f), rb.velocity);
        Input.buttonsDown.Clear();

        GameObject wall = new GameObject("Wall");
        wall.AddComponent<Collider>();
        wall.transform.position = new Vector3(1.2f, 0f, 0f);
        // A unit box at x 1.2 has its near face at 0.7, which does not stop the push. At x 1 the
        // face is at 0.5, and the x velocity drops to 0.
        player.SendMessage("FixedUpdate");
        Assert.Equal(8.5f, rb.velocity.x);
        wall.transform.position = new Vector3(1f, 0f, 0f);
        player.SendMessage("FixedUpdate");
        Assert.Equal(0f, rb.velocity.x);
        Input.axes["Horizontal"] = -1f;
        player.SendMessage("FixedUpdate");
        Assert.Equal(-8.5f, rb.velocity.x);
    }

    [Fact]
    public void V4MovesOnTheFloorJumpsWithItsSoundAndStopsAtAWallByContact()
    {
        Game.Load("Level 1");
        GameObject player = Player<playerMovementv4>();
        Rigidbody rb = player.GetComponent<Rigidbody>();
        AudioSource jumpSound = player.transform.GetChild(0).GetComponent<AudioSource>();
        rb.velocity = new Vector3(0f, -3f, 0f);
        Input.axes["Horizontal"] = 1f;
        Input.axes["Vertical"] = 1f;
        player.SendMessage("FixedUpdate");
        Assert.Equal(new Vector3(8.5f, -3f, 8.5f), rb.velocity);

        Input.buttonsDown.Add("Jump");
        player.SendMessage("Update");
        Assert.False(jumpSound.isPlaying);
        player.SendMessage("OnCollisionStay", Contact(Vector3.up));
        player.SendMessage("Update");
        Assert.Equal((new Vector3(0f, 10f, 0f), true), (rb.velocity, jumpSound.isPlaying));
        Input.buttonsDown.Clear();

        // A contact with a −x normal blocks only the +x push, while the jump's y of 10 and the z
        // of 8.5 are kept.
        player.SendMessage("OnCollisionStay", Contact(Vector3.left));
        player.SendMessage("FixedUpdate");
        Assert.Equal(new Vector3(0f, 10f, 8.5f), rb.velocity);
        // The contact is reported again before this step, as the host would do each step, and
        // input pointing away from the wall is allowed.
        player.SendMessage("OnCollisionStay", Contact(Vector3.left));
        Input.axes["Horizontal"] = -1f;
        player.SendMessage("FixedUpdate");
        Assert.Equal(new Vector3(-8.5f, 10f, 8.5f), rb.velocity);
    }

    public static TheoryData<Gravity.floor, Vector3, Vector3> Floors => new TheoryData<Gravity.floor, Vector3, Vector3>
    {
        { Gravity.floor.UP, Vector3.down, new Vector3(8.5f, 0f, 8.5f) },
        { Gravity.floor.LEFT, Vector3.right, new Vector3(0f, -8.5f, 8.5f) },
        { Gravity.floor.RIGHT, Vector3.left, new Vector3(0f, 8.5f, 8.5f) },
        { Gravity.floor.BACK, Vector3.back, new Vector3(8.5f, 8.5f, 0f) },
    };

    // Each floor has its own input plane, floor normal and jump, in both player scripts.
    [Theory, MemberData(nameof(Floors))]
    public void EachFloorMovesOnItsPlaneAndJumpsAwayFromItsNormal(Gravity.floor floor, Vector3 normal, Vector3 plane)
    {
        Game.Load("Level 1");
        foreach (GameObject player in new[] { Player<playerMovementv3>(floor), Player<playerMovementv4>(floor) })
        {
            Rigidbody rb = player.GetComponent<Rigidbody>();
            // The body falls toward the floor at 2. For LEFT the expected velocity is (−2, 0, 0) +
            // (0, −8.5, 8.5) = (−2, −8.5, 8.5).
            rb.velocity = normal * -2f;
            Input.axes["Horizontal"] = 1f;
            Input.axes["Vertical"] = 1f;
            player.SendMessage("FixedUpdate");
            Assert.Equal(plane + normal * -2f, rb.velocity);

            Input.buttonsDown.Add("Jump");
            // Vector3.up is not the normal of these floors, so this contact does not ground the
            // player.
            player.SendMessage("OnCollisionStay", Contact(Vector3.up));
            player.SendMessage("Update");
            Assert.Equal(plane + normal * -2f, rb.velocity);
            player.SendMessage("OnCollisionStay", Contact(normal));
            player.SendMessage("Update");
            // The jump replaces the whole velocity with the floor's normal times 10.
            Assert.Equal(normal * 10f, rb.velocity);
        }
    }
}
