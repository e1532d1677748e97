/*
 * The chest opens only after the linked lever reports IsOn. Opening swaps the sprite, builds a
 * pickup for the loot at runtime above the chest, turns on the effect object and saves the game.
 * Later interactions only report that the chest is empty.
 */
using UnityEngine;

// Главный сундук: закрыт, пока рычаг не активирован. После открытия из него
// появляется предмет, а возле сундука включается эффект.
public class ChestInteractable : Interactable
{
    [SerializeField] private Sprite closedSprite;
    [SerializeField] private Sprite openSprite;
    [SerializeField] private LeverController lever;
    [Tooltip("Предмет, который лежит внутри")]
    [SerializeField] private ItemData loot;
    [Tooltip("Смещение предмета от сундука")]
    [SerializeField] private Vector2 lootOffset = new Vector2(0f, 0.9f);
    [Tooltip("Эффект, который включается при открытии сундука")]
    [SerializeField] private GameObject restoreFX;

    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// Set by both Interact and RestoreOpened and exposed through IsOpened.
    /// </summary>
    private bool isOpen;

    public bool IsOpened => isOpen;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null && closedSprite != null)
        {
            spriteRenderer.sprite = closedSprite;
        }
    }

    // Возвращает сундук в открытое состояние при загрузке сохранения,
    // без сообщений и без повторной выдачи предмета.
    public void RestoreOpened()
    {
        isOpen = true;
        if (spriteRenderer != null && openSprite != null)
        {
            spriteRenderer.sprite = openSprite;
        }
    }

    public override void Interact()
    {
        if (isOpen)
        {
            MessageSystem.Show("Сундук пуст.");
            return;
        }

        // With no lever assigned, the chest stays locked.
        if (lever == null || !lever.IsOn)
        {
            MessageSystem.Show("Сундук не поддаётся. Что-то должно ожить...");
            return;
        }

        isOpen = true;
        if (spriteRenderer != null && openSprite != null)
        {
            spriteRenderer.sprite = openSprite;
        }

        SpawnLoot();

        // эффект возле сундука
        if (restoreFX != null)
        {
            restoreFX.SetActive(true);
        }

        MessageSystem.Show("Сундук открыт! Внутри что-то блеснуло.");

        // When no saver exists, the open state is not saved.
        if (GameSaver.Instance != null)
        {
            GameSaver.Instance.SaveGame();
        }
    }

    private void SpawnLoot()
    {
        if (loot == null)
        {
            return;
        }

        // The pickup gets its three components at creation and each one is configured below. Its
        // name is the item id plus "Pickup", so an id of key gives keyPickup.
        GameObject pickup = new GameObject(
            loot.ItemId + "Pickup",
            typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(ItemInteractable));
        // Placed at the chest position plus lootOffset (0.9 units above by default) and put on the
        // chest's layer.
        pickup.transform.position = (Vector2)transform.position + lootOffset;
        pickup.layer = gameObject.layer;

        SpriteRenderer sr = pickup.GetComponent<SpriteRenderer>();
        sr.sprite = loot.Icon;
        sr.sortingOrder = 0;

        BoxCollider2D col = pickup.GetComponent<BoxCollider2D>();
        col.isTrigger = true;
        // A half-unit trigger, so the pickup can be walked over and does not block the player.
        col.size = new Vector2(0.5f, 0.5f);

        // Создано из кода, поэтому свойства вместо инспектора задаёт Setup
        pickup.GetComponent<ItemInteractable>().Setup(loot, "Подобрать");
    }
}
