/*
 * Reads WASD and the arrow keys each frame into a direction and a target velocity. FixedUpdate
 * then eases the rigidbody's velocity toward that target at a fixed acceleration. CurrentInput
 * exposes the direction for animation.
 */
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerMovement : MonoBehaviour
{
    [Header("Движение")]
    [SerializeField] float moveSpeed = 4.5f;
    [SerializeField] float acceleration = 30f;

    Rigidbody2D rb;
    Vector2 targetVelocity;

    public Vector2 CurrentInput { get; private set; }

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        var keyboard = Keyboard.current;
        if (keyboard == null)
        {
            // With no keyboard the player slows to a stop, while CurrentInput keeps its last
            // value.
            targetVelocity = Vector2.zero;
            return;
        }

        Vector2 input = Vector2.zero;
        if (keyboard.wKey.isPressed || keyboard.upArrowKey.isPressed)
        {
            input.y += 1f;
        }
        // Opposite keys cancel out to zero on that axis.
        if (keyboard.sKey.isPressed || keyboard.downArrowKey.isPressed)
        {
            input.y -= 1f;
        }
        if (keyboard.dKey.isPressed || keyboard.rightArrowKey.isPressed)
        {
            input.x += 1f;
        }
        if (keyboard.aKey.isPressed || keyboard.leftArrowKey.isPressed)
        {
            input.x -= 1f;
        }

        // Only diagonals exceed 1 (1 + 1 = 2). Normalizing keeps diagonal speed at moveSpeed
        // instead of about 1.41 times it.
        if (input.sqrMagnitude > 1f)
        {
            input.Normalize();
        }

        CurrentInput = input;
        targetVelocity = input * moveSpeed;
    }

    void FixedUpdate()
    {
        // Velocity changes by at most acceleration per second. At 30 with a 0.02 fixed step that
        // is 0.6 per step, so reaching 4.5 from rest takes 8 steps.
        rb.linearVelocity = Vector2.MoveTowards(rb.linearVelocity, targetVelocity, acceleration * Time.fixedDeltaTime);
    }
}
