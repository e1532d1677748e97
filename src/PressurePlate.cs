/*
 * A one-time plate. The first player to enter its trigger swaps in the pressed sprite, calls
 * SetOn(false) on the assigned lever and activates an effect object. RestorePressed sets the same
 * pressed state and sprite when a save loads, but it skips the lever and the effect.
 */
using UnityEngine;

public class PressurePlate : MonoBehaviour
{
    [SerializeField] Sprite idleSprite;
    [SerializeField] Sprite pressedSprite;
    [SerializeField] LeverController leverToFlip;
    [Tooltip("Эффект, который включается при нажатии плиты")]
    [SerializeField] GameObject vanishFX;

    SpriteRenderer spriteRenderer;
    bool pressed;

    public bool IsPressed => pressed;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null && idleSprite != null)
        {
            spriteRenderer.sprite = idleSprite;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // After the first press, later entries do nothing, and the same holds after
        // RestorePressed.
        if (pressed)
        {
            return;
        }
        // Only colliders with PlayerMovement on the same object count; anything else passes over
        // without pressing.
        if (other.GetComponent<PlayerMovement>() == null)
        {
            return;
        }

        pressed = true;
        if (spriteRenderer != null && pressedSprite != null)
        {
            spriteRenderer.sprite = pressedSprite;
        }
        if (leverToFlip != null)
        {
            // Switches the lever on, with its message to the player.
            leverToFlip.SetOn(false);
        }
        if (vanishFX != null)
        {
            // This only enables the effect, so the effect object has to switch itself off, as
            // OneShotEffect does.
            vanishFX.SetActive(true);
        }
    }

    // Загрузка сейва — восстановить вид без сайд-эффектов
    public void RestorePressed()
    {
        pressed = true;
        if (spriteRenderer != null && pressedSprite != null)
        {
            spriteRenderer.sprite = pressedSprite;
        }
    }
}
