using UnityEngine;

// Предмет на сцене, который можно подобрать в инвентарь.
public class ItemInteractable : Interactable
{
    [Tooltip("Что попадёт в инвентарь")]
    [SerializeField] private ItemData itemData;

    // Вызывается генератором сцены
    public void Setup(ItemData data, string prompt)
    {
        itemData = data;
        SetPrompt(prompt);
    }

    public override void Interact()
    {
        if (itemData == null)
        {
            Debug.LogWarning(name + ": не назначен ItemData!");
            return;
        }
        // The item goes to the inventory first, then the object is removed and the game autosaved.
        Inventory.Instance.Add(itemData);
        Destroy(gameObject);

        // Автосохранение сразу после получения предмета
        if (GameSaver.Instance != null) GameSaver.Instance.SaveGame();
    }
}
