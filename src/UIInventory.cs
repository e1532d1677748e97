/*
 * Mirrors the inventory's items into a fixed row of image slots and refreshes on each
 * InventoryChanged. It binds to Inventory.Instance from Update once that exists, and refreshes
 * immediately then.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIInventory : MonoBehaviour
{
    [SerializeField] Image[] slots;
    [Tooltip("Цвет иконки пустого слота (прозрачный)")]
    [SerializeField] Color emptySlotColor = new Color(1f, 1f, 1f, 0f);

    Inventory inventory;

    void Update()
    {
        // Inventory создаётся в MainRoom — подписываемся при появлении.
        if (inventory == null && Inventory.Instance != null)
        {
            inventory = Inventory.Instance;
            inventory.InventoryChanged += Refresh;
            Refresh();
        }
    }

    void OnDestroy()
    {
        if (inventory != null)
        {
            inventory.InventoryChanged -= Refresh;
        }
    }

    void Refresh()
    {
        IReadOnlyList<ItemData> items = inventory.Items;
        // Loops over slots, not items. With 4 slots and 6 items, the last 2 items are not shown.
        // With 4 slots and 2 items, slots 2 and 3 are cleared.
        for (int i = 0; i < slots.Length; i++)
        {
            // An unassigned slot is skipped but still uses its index, so item i always goes to
            // slot i.
            if (slots[i] == null)
            {
                continue;
            }
            if (i < items.Count)
            {
                slots[i].sprite = items[i].Icon;
                slots[i].color = Color.white;
            }
            else
            {
                slots[i].sprite = null;
                // The default empty colour has alpha 0, so an emptied slot is invisible rather
                // than a white box.
                slots[i].color = emptySlotColor;
            }
        }
    }
}
