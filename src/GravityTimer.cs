using UnityEngine;

/// <summary>
/// Sits on "_Gravity Control". Every interval seconds of scaled time it steps direction to the
/// next floor, in enum order with BACK wrapping to DOWN, and points Physics.gravity at that floor.
/// </summary>
public class GravityTimer : MonoBehaviour
{
    public Gravity.floor direction;
    [SerializeField] private float interval = 10f;
    private const float strength = 9.81f;
    private float elapsed;

    void Start()
    {
        SetGravity();
    }

    void Update()
    {
        // Time.deltaTime is scaled, so the timer stops while the game is paused.
        elapsed += Time.deltaTime;
        if (elapsed >= interval)
        {
            elapsed -= interval;
            direction = direction == Gravity.floor.BACK ? Gravity.floor.DOWN : direction + 1;
            SetGravity();
        }
    }

    private void SetGravity()
    {
        // Gravity pulls toward the floor, against the floor normal that the players use.
        switch (direction)
        {
            case Gravity.floor.DOWN:
                Physics.gravity = Vector3.down * strength;
                break;
            case Gravity.floor.UP:
                Physics.gravity = Vector3.up * strength;
                break;
            case Gravity.floor.LEFT:
                Physics.gravity = Vector3.left * strength;
                break;
            case Gravity.floor.RIGHT:
                Physics.gravity = Vector3.right * strength;
                break;
            case Gravity.floor.BACK:
                Physics.gravity = Vector3.forward * strength;
                break;
        }
    }
}
