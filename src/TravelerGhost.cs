/*
 * Shows a ghost while the lantern is lit. Turning the lantern on enables the sprite and fires the
 * appear trigger. Turning it off fires disappear and hides the sprite 0.7 seconds later, leaving
 * time for that animation. It subscribes from Update once the controller exists and applies the
 * current state at once.
 */
using UnityEngine;

public class TravelerGhost : MonoBehaviour
{
    Animator animator;
    SpriteRenderer spriteRenderer;
    /// <summary>
    /// Counts down to hiding the sprite; zero or below means no hide is pending.
    /// </summary>
    float hideTimer;
    bool subscribed;

    void Awake()
    {
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Стартовое состояние сцены: тени прошлого не видны
        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = false;
        }
    }

    void Update()
    {
        if (!subscribed && LanternController.Instance != null)
        {
            LanternController.Instance.StateChanged += OnLanternChanged;
            subscribed = true;
            // If the lantern is off at this point, this fires disappear and starts a timer that
            // only disables an already hidden sprite.
            OnLanternChanged(LanternController.Instance.IsOn);
        }

        if (hideTimer > 0f)
        {
            hideTimer -= Time.deltaTime;
            if (hideTimer <= 0f && spriteRenderer != null)
            {
                spriteRenderer.enabled = false;
            }
        }
    }

    void OnDestroy()
    {
        if (subscribed && LanternController.Instance != null)
        {
            LanternController.Instance.StateChanged -= OnLanternChanged;
        }
    }

    void OnLanternChanged(bool isOn)
    {
        if (isOn)
        {
            // Cancels a pending hide. If the lantern goes off and back on within 0.5 seconds, the
            // sprite is never hidden.
            hideTimer = 0f;
            if (spriteRenderer != null)
            {
                spriteRenderer.enabled = true;
            }
            if (animator != null)
            {
                animator.SetTrigger("appear");
            }
        }
        else
        {
            if (animator != null)
            {
                animator.SetTrigger("disappear");
            }
            hideTimer = 0.7f;
        }
    }
}
