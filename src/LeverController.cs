/*
 * Puzzle lever that can only be switched on, once. It swaps to the on sprite and shows a message
 * unless called silently, as GameSaver does when loading.
 */
using UnityEngine;

// Рычаг головоломки: включается один раз и меняет спрайт.
public class LeverController : MonoBehaviour
{
    [SerializeField] private Sprite offSprite;
    [SerializeField] private Sprite onSprite;

    private SpriteRenderer spriteRenderer;

    public bool IsOn { get; private set; }

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null && offSprite != null)
            spriteRenderer.sprite = offSprite;
    }

    // Включить рычаг. silent — без сообщения игроку.
    public void SetOn(bool silent = false)
    {
        // Repeat calls return here, so the message shows only once.
        if (IsOn) return;
        IsOn = true;
        if (spriteRenderer != null && onSprite != null)
            spriteRenderer.sprite = onSprite;
        if (!silent)
            MessageSystem.Show("Щёлк! Рычаг опустился.");
    }
}
