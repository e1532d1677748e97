/*
 * Asset that describes one item type. Its ItemId is the key that saves, inventory checks and level
 * gates use.
 */
using UnityEngine;

// Описание предмета. Создаётся как файл: ПКМ → Create → Echoes → Item.
[CreateAssetMenu(fileName = "NewItem", menuName = "Echoes/Item")]
public class ItemData : ScriptableObject
{
    /// <summary>
    /// Compared by exact string in Inventory.Has, Inventory.Remove and GameSaver.GetItemById.
    /// </summary>
    [Tooltip("Уникальный идентификатор: key, candle, ...")]
    [SerializeField] private string itemId;

    [Tooltip("Название для игрока")]
    [SerializeField] private string title;

    [TextArea]
    [Tooltip("Описание (для журнала и подсказок)")]
    [SerializeField] private string description;

    [Tooltip("Иконка в инвентаре")]
    [SerializeField] private Sprite icon;

    public string ItemId => itemId;
    public string Title => title;
    public string Description => description;
    public Sprite Icon => icon;
}
