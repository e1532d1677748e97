/*
 * A locked door. Interact checks the inventory for requiredItemId, can consume the key, disables
 * the collider, sets the target alpha to zero and saves. Update runs only once the door is open
 * and fades the sprite toward that target. RestoreOpened reaches the same end state at once.
 */
using UnityEngine;

// Дверь (особняк): не открывается без ключа. С ключом она пропадает — плавно
// угасает и перестаёт быть препятствием (без сдвига с места).
public class DoorInteractable : Interactable
{
    [Tooltip("Какой предмет открывает дверь (id из ItemData)")]
    [SerializeField] private string requiredItemId = "key";
    [Tooltip("Что видит игрок в консоли, если двери нужен ключ")]
    [SerializeField] private string lockedMessage = "Заперто. Нужен ключ.";
    [Tooltip("Потратить ключ при открытии")]
    [SerializeField] private bool consumeKey = true;
    [SerializeField] private float fadeSpeed = 2f;

    private float targetAlpha = 1f;
    private SpriteRenderer spriteRenderer;
    private Collider2D col;
    /// <summary>
    /// isOpen gates both Interact and the fade in Update.
    /// </summary>
    private bool isOpen;

    public bool IsOpened => isOpen;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        col = GetComponent<Collider2D>();
    }

    // Восстановление при загрузке: сразу открытая, без затухания и сообщений
    public void RestoreOpened()
    {
        isOpen = true;
        // Uses col and spriteRenderer from Awake, so it must be called after Awake has run.
        col.enabled = false;
        targetAlpha = 0f;
        Color c = spriteRenderer.color;
        c.a = 0f;
        spriteRenderer.color = c;
    }

    public override void Interact()
    {
        if (isOpen)
        {
            return;
        }

        if (Inventory.Instance == null)
        {
            Debug.LogWarning(name + ": инвентарь не найден.");
            return;
        }

        if (!Inventory.Instance.Has(requiredItemId))
        {
            MessageSystem.Show(lockedMessage);
            return;
        }

        if (consumeKey)
        {
            Inventory.Instance.Remove(requiredItemId);
            Debug.Log("Ключ использован.");
        }

        isOpen = true;
        // Turning off the collider removes the obstacle at once; the fade that follows is only
        // visual.
        col.enabled = false;
        targetAlpha = 0f;
        Debug.Log(name + ": открыто.");

        if (GameSaver.Instance != null)
        {
            GameSaver.Instance.SaveGame();
        }
    }

    private void Update()
    {
        if (!isOpen)
        {
            return;
        }

        // Только прозрачность, без сдвига с места
        float alpha = Mathf.MoveTowards(spriteRenderer.color.a, targetAlpha, fadeSpeed * Time.deltaTime);
        Color c = spriteRenderer.color;
        c.a = alpha;
        spriteRenderer.color = c;
    }
}
