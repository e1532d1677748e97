/*
 * Trigger that loads another scene when the player touches it, optionally only if the inventory
 * holds a given item id. Before loading, it stores the spawn point and current lantern energy and
 * on-state in GameSaver's static fields, saves the game, then calls LoadScene. GameSaver's Update
 * applies the stored values on the next scene change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// Переход между СЦЕНАМИ при касании игроком. Если задан requiredItemId — нужен этот предмет.
public class LevelTransition : MonoBehaviour
{
    [Tooltip("Имя сцены для загрузки (сцена должна быть в Build Settings)")]
    [SerializeField] private string sceneToLoad = "Level2";

    [Tooltip("Где появится герой в новой сцене")]
    [SerializeField] private Vector2 spawnPoint = Vector2.zero;

    [Tooltip("Предмет (ItemData.ItemId), нужный для перехода. Пусто = свободный переход")]
    [SerializeField] private string requiredItemId = "";

    [Tooltip("Сообщение, если предмета нет")]
    [SerializeField] private string lockedMessage = "Путь дальше закрыт.";

    /// <summary>
    /// Never reset, so this component can start at most one transition.
    /// </summary>
    private bool used; // чтобы переход сработал один раз

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (used) return;
        // Only colliders whose object has PlayerMovement can trigger the transition.
        if (other.GetComponent<PlayerMovement>() == null) return;

        if (!string.IsNullOrEmpty(requiredItemId))
        {
            if (Inventory.Instance == null || !Inventory.Instance.Has(requiredItemId))
            {
                // used stays false here, so touching the trigger again after getting the item
                // works.
                MessageSystem.Show(lockedMessage);
                return;
            }
        }

        used = true;
        Debug.Log("[TR] ПЕРЕХОД запущен: " + sceneToLoad + ", спавн=" + spawnPoint);
        GameSaver.NextSpawnPoint = spawnPoint;
        GameSaver.HasSpawnPoint = true;

        // Состояние фонаря переносится в новую сцену.
        LanternController lantern = LanternController.Instance;
        // Without a lantern, 100 is carried. That is clamped to the next lantern's maxEnergy when
        // applied.
        GameSaver.CarriedEnergy = lantern != null ? lantern.Energy : 100f;
        GameSaver.CarriedLanternOn = lantern != null && lantern.IsOn;

        // Saved before the load, so the file records this scene's state with the player standing
        // at the trigger.
        if (GameSaver.Instance != null) GameSaver.Instance.SaveGame();
        SceneManager.LoadScene(sceneToLoad);
    }
}
