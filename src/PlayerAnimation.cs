/*
 * Feeds the animator each frame from the movement input and the lantern state.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PlayerAnimation : MonoBehaviour
{
    Animator animator;
    PlayerMovement movement;
    LanternController lantern;

    void Awake()
    {
        animator = GetComponent<Animator>();
        movement = GetComponent<PlayerMovement>();
    }

    void Update()
    {
        Vector2 input = movement.CurrentInput;

        // LanternController создаётся в MainRoom — ленивый поиск при первом кадре.
        if (lantern == null && LanternController.Instance != null)
        {
            lantern = LanternController.Instance;
        }

        // A squared length above 0.01 means an input length above 0.1. Direction floats change
        // only while moving, so after stopping they keep the last direction.
        if (input.sqrMagnitude > 0.01f)
        {
            animator.SetFloat("moveX", input.x);
            animator.SetFloat("moveY", input.y);
        }
        animator.SetBool("isMoving", input.sqrMagnitude > 0.01f);
        // Stays false until the lantern controller exists.
        animator.SetBool("lanternOn", lantern != null && lantern.IsOn);
    }
}
