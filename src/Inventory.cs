/*
 * Holds the player's items as a list of ItemData references and raises InventoryChanged after each
 * Add, Clear and successful Remove. Lookups go by ItemId. GameSaver rebuilds the list from saved
 * ids.
 */
using System.Collections.Generic;
using UnityEngine;

// Инвентарь игрока. Синглтон: Inventory.Instance.
public class Inventory : MonoBehaviour
{
    public static Inventory Instance { get; private set; }

    /// <summary>
    /// Duplicates are allowed; adding the same item twice stores it twice.
    /// </summary>
    [SerializeField] private List<ItemData> items = new List<ItemData>();

    public event System.Action InventoryChanged;

    private void Awake()
    {
        if (PersistentHelper.HasPersistentCopy(gameObject))
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        PersistentHelper.MarkPersistent(gameObject);
    }

    public IReadOnlyList<ItemData> Items => items;

    public void Add(ItemData item)
    {
        // A null item is ignored and raises no event.
        if (item == null) return;
        items.Add(item);
        Debug.Log("Получен предмет: " + item.Title);
        InventoryChanged?.Invoke();
    }

    public bool Has(string itemId)
    {
        // Exact string match on ItemId; returns on the first hit.
        for (int i = 0; i < items.Count; i++)
            if (items[i].ItemId == itemId) return true;
        return false;
    }

    public void Clear()
    {
        items.Clear();
        InventoryChanged?.Invoke();
    }

    // Убрать один предмет по id из инвентаря. Возвращает true, если предмет нашёлся и удалён.
    public bool Remove(string itemId)
    {
        // Removes only the first matching entry. When nothing matches, no event is raised.
        for (int i = 0; i < items.Count; i++)
            if (items[i].ItemId == itemId)
            {
                items.RemoveAt(i);
                InventoryChanged?.Invoke();
                return true;
            }
        return false;
    }
}
