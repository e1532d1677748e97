/*
 * Saves and restores one game session as a JSON file in the persistent data folder. It also hands
 * spawn and lantern state from one scene to the next through static fields. F5 calls SaveGame,
 * which collects the player position, lantern state, inventory item ids, journal notes, which of a
 * fixed list of named objects are gone, and the puzzle and door flags into a SaveData. F9 calls
 * LoadGame, which applies that data back to whatever scene is loaded. Each frame Update checks
 * whether the active scene differs from lastScene. On a change it removes a stray root camera,
 * then either loads the save (when LoadOnStart is set) or places the player and applies carried
 * lantern energy. StartNewGame, MainMenuUI and LevelTransition set the static flags before a scene
 * load; Update consumes each flag once on the next scene change.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

// Сохранения и загрузки: клавиша F5 — сохранить, клавиша F9 — загрузить, Esc — в меню.
public class GameSaver : MonoBehaviour
{
    /// <summary>
    /// Assigned only by the copy that survives Awake, and cleared in OnDestroy only while it still
    /// points at that copy.
    /// </summary>
    public static GameSaver Instance { get; private set; }

    /// <summary>
    /// LoadGame resolves saved ids only against this array. A saved id with no matching entry is
    /// skipped, so that item is not restored to the inventory.
    /// </summary>
    [Tooltip("Все виды предметов игры — для восстановления инвентаря по id")]
    [SerializeField] private ItemData[] allItems;

    // --- Управление сессией (статические — переживают смену сцен) ---
    public static bool LoadOnStart;            // загрузить сохранение при следующем входе в сцену
    /// <summary>
    /// Read only while HasSpawnPoint is true. LevelTransition sets both, and Update applies the
    /// point once and clears the flag.
    /// </summary>
    public static Vector2 NextSpawnPoint;      // точка, куда стать (после перехода по двери)
    public static bool HasSpawnPoint;

    // Перенесённое между уровнями состояние фонаря
    public static float CarriedEnergy = -1f;   // < 0 — ничего не переносится
    /// <summary>
    /// Read only together with CarriedEnergy. Update uses it only to switch the lantern on, never
    /// off.
    /// </summary>
    public static bool CarriedLanternOn;

    // Стартовая точка новой игры и флаг: применяется один раз при входе в сцену после новой игры.
    public static Vector2 SceneSpawnPosition;
    /// <summary>
    /// Checked before HasSpawnPoint in Update, so after a new game the start point wins over any
    /// pending door spawn.
    /// </summary>
    public static bool NewGameSpawnPending;

    /// <summary>
    /// Starts as the default Scene value, so the first Update sees a change and runs the
    /// scene-entry steps for the scene this object starts in.
    /// </summary>
    private Scene lastScene;

    /// <summary>
    /// There is a single save slot, and each SaveGame overwrites this file.
    /// </summary>
    private static string SavePath => Application.persistentDataPath + "/echoes_save.json";

    /// <summary>
    /// MainMenuUI uses this to decide whether Continue is clickable.
    /// </summary>
    public static bool HasSave() => File.Exists(SavePath);

    // Новая игра: чистое состояние. Перемещение на стартовую точку произойдёт
    // при смене сцены в Update.
    public static void StartNewGame()
    {
        LoadOnStart = false;           // это НЕ продолжение — сохранение не грузим
        HasSpawnPoint = false;
        CarriedEnergy = -1f;
        CarriedLanternOn = false;
        NewGameSpawnPending = true;    // при заходе в сцену — на стартовую точку

        // Inventory and journal are emptied now, before the scene loads. Either may be absent, in
        // which case its step is skipped.
        if (Inventory.Instance != null)
            Inventory.Instance.Clear();
        if (Journal.Instance != null)
            Journal.Instance.Clear();

        // Energy is refilled, and Toggle is called only when the lantern is lit, because Toggle
        // flips the state rather than setting it.
        if (LanternController.Instance != null)
        {
            LanternController.Instance.SetEnergy(LanternController.Instance.MaxEnergy);
            if (LanternController.Instance.IsOn)
                LanternController.Instance.Toggle();
        }
    }

    private void Awake()
    {
        // Если постоянная копия уже есть — дубликат уничтожается.
        if (PersistentHelper.HasPersistentCopy(gameObject))
        {
            // Returns before Instance is assigned, so Instance keeps pointing at the copy that
            // already exists.
            Destroy(gameObject);
            return;
        }
        Instance = this;
        PersistentHelper.MarkPersistent(gameObject);
    }

    // Сброс статических полей при старте плей-мода.
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    private static void ResetSessionStatics()
    {
        // Runs before the first scene loads in play mode, so flags left over from a previous
        // editor session do not trigger a load or spawn. NextSpawnPoint and SceneSpawnPosition are
        // not reset, but they are ignored while their flags are false.
        LoadOnStart = false;
        HasSpawnPoint = false;
        CarriedEnergy = -1f;
        CarriedLanternOn = false;
        NewGameSpawnPending = false;
    }

    private void OnDestroy()
    {
        // The identity check stops a destroyed duplicate from clearing the live singleton.
        if (Instance == this) Instance = null;
    }

    private void Update()
    {
        var kb = Keyboard.current;
        // Without a keyboard the method returns here, so the scene-change handling below also
        // waits until a keyboard is present.
        if (kb == null) return;
        // If F5 and F9 are pressed in the same frame, the save runs first and the load then reads
        // that fresh file.
        if (kb.f5Key.wasPressedThisFrame) SaveGame();
        if (kb.f9Key.wasPressedThisFrame) LoadGame();
        // LoadScene takes effect on a later frame, so the check below still sees the old scene
        // this frame.
        if (kb.escapeKey.wasPressedThisFrame) LoadMenu();

        // --- СМЕНА СЦЕНЫ ---
        var active = SceneManager.GetActiveScene();
        // Scene values compare by handle, so reloading the same scene name still counts as a
        // change.
        if (active != lastScene)
        {
            lastScene = active;
            Debug.Log("[TR] СМЕНА СЦЕНЫ → " + active.name + " | HasSpawnPoint=" + HasSpawnPoint);
            // Лишняя Main Camera в корне новой сцены уничтожается.
            foreach (var root in active.GetRootGameObjects())
            {
                if (root.name == "Main Camera")
                {
                    Destroy(root);
                    // Only the first root object with this exact name is destroyed; the destroy
                    // itself takes effect at the end of the frame.
                    break;
                }
            }
            // Продолжение из главного меню: загружаем сохранение.
            if (LoadOnStart)
            {
                // Cleared before LoadGame so later scene changes do not reload. The return skips
                // spawn placement and carried energy, because LoadGame sets position and lantern
                // from the file.
                LoadOnStart = false; // чтобы не зациклиться
                Debug.Log("[TR] Загрузка сохранения из меню");
                LoadGame();
                return;
            }

            // GameObject.Find returns only active objects, so an inactive Player gets no spawn
            // placement and no lantern state.
            GameObject playerObj = GameObject.Find("Player");
            Rigidbody2D rb = playerObj != null ? playerObj.GetComponent<Rigidbody2D>() : null;
            // Priority is new-game start point, then door spawn, then a SpawnPoint object. For
            // example, after a door with HasSpawnPoint true, the player goes to NextSpawnPoint and
            // the flag clears. The next scene change without a door falls through to SpawnPoint.
            if (rb != null && NewGameSpawnPending)
            {
                rb.position = SceneSpawnPosition;
                NewGameSpawnPending = false;
                Debug.Log("[TR] Новая игра: герой на стартовой точке " + SceneSpawnPosition);
            }
            else if (rb != null && HasSpawnPoint)
            {
                rb.position = NextSpawnPoint;
                HasSpawnPoint = false;
                Debug.Log("[TR] Спавн применён (переход): герой на " + NextSpawnPoint);
            }
            else
            {
                // Unlike the two cases above, this fallback uses no flag, so it repositions the
                // player on every scene change that reaches it.
                GameObject spawn = GameObject.Find("SpawnPoint");
                if (rb != null && spawn != null)
                {
                    rb.position = spawn.transform.position;
                    Debug.Log("[TR] Спавн на объекте SpawnPoint: " + spawn.transform.position);
                }
            }

            // Фонарь: энергию из предыдущей сцены переносим.
            LanternController lantern = playerObj != null ? playerObj.GetComponent<LanternController>() : null;
            // The check is >= 0 because -1 means nothing was carried, while 0 is a real carried
            // value and is applied.
            if (lantern != null && CarriedEnergy >= 0f)
            {
                lantern.SetEnergy(CarriedEnergy);
                // With 0 carried energy Toggle does nothing, because LanternController refuses to
                // light at zero energy.
                if (CarriedLanternOn && !lantern.IsOn)
                    lantern.Toggle();
                // Reset only when a lantern was found. Otherwise the carried value waits for the
                // next scene change.
                CarriedEnergy = -1f;
                Debug.Log("[TR] Энергия перенесена: " + lantern.Energy.ToString("F0"));
            }
        }
    }

    // Вернуться в главное меню.
    public void LoadMenu()
    {
        // Cleared so the menu's next scene load only reads the save if Continue sets the flag
        // again.
        LoadOnStart = false;
        SceneManager.LoadScene("MainMenu");
    }

    // Найти предмет по его id (для загрузки инвентаря)
    public ItemData GetItemById(string itemId)
    {
        // Linear search that returns the first entry whose ItemId matches exactly. Null entries
        // are skipped, and the result is null when nothing matches.
        foreach (var it in allItems)
        {
            if (it != null && it.ItemId == itemId) return it;
        }
        return null;
    }

    public void SaveGame()
    {
        // Fields that are not filled below keep SaveData's own initial values.
        var data = new SaveData();

        // Игрок
        GameObject player = GameObject.Find("Player");
        if (player != null)
        {
            Rigidbody2D rb = player.GetComponent<Rigidbody2D>();
            // Prefers the Rigidbody2D position, which is what LoadGame and Update write back.
            Vector2 pos = (rb != null) ? rb.position : (Vector2)player.transform.position;
            data.playerX = pos.x;
            data.playerY = pos.y;
        }

        // Фонарь
        if (LanternController.Instance != null)
        {
            // Without a lantern these fields keep SaveData's initial values.
            data.lanternEnergy = LanternController.Instance.Energy;
            data.lanternOn = LanternController.Instance.IsOn;
        }

        // Инвентарь
        if (Inventory.Instance != null)
            foreach (var it in Inventory.Instance.Items)
                data.itemIds.Add(it.ItemId);

        // Журнал
        if (Journal.Instance != null)
            foreach (var n in Journal.Instance.Notes)
                data.notes.Add(n);

        // Убранные объекты (подобранные предметы и записки)
        foreach (string id in new[] { "Note", "Note2", "KeyItem", "CandleItem", "artifactPickup",
            "VillageNote1", "VillageNote2", "LibraryKeyItem", "library_keyPickup", "LibNote1", "LibNote2",
            "DungeonKeyItem", "dungeon_keyPickup", "DungNote1", "DungNote2", "FinalNote" })
        {
            // Any listed name that Find cannot locate is recorded. That covers picked-up objects,
            // names from other scenes, and inactive objects. On load, every recorded name that is
            // found is destroyed.
            if (GameObject.Find(id) == null)
                data.removedObjects.Add(id);
        }

        // Головоломка 1: рычаг и кнопка
        GameObject leverObj = GameObject.Find("PuzzleLever");
        LeverController lever = leverObj != null ? leverObj.GetComponent<LeverController>() : null;
        // Each flag is false when its object or component is missing.
        data.leverOn = (lever != null && lever.IsOn);
        GameObject plateObj = GameObject.Find("PuzzlePlate");
        PressurePlate plate = plateObj != null ? plateObj.GetComponent<PressurePlate>() : null;
        data.platePressed = (plate != null && plate.IsPressed);

        // Головоломка 2: сундук
        GameObject chestObj = GameObject.Find("PuzzleChest");
        ChestInteractable chest = chestObj != null ? chestObj.GetComponent<ChestInteractable>() : null;
        data.chestOpened = (chest != null && chest.IsOpened);

        // Дверь
        GameObject doorObj = GameObject.Find("Door");
        DoorInteractable door = doorObj != null ? doorObj.GetComponent<DoorInteractable>() : null;
        data.doorOpened = (door != null && door.IsOpened);

        // Pretty-printed JSON that replaces the previous file completely.
        File.WriteAllText(SavePath, JsonUtility.ToJson(data, true));
        MessageSystem.Show("Игра сохранена.");
    }

    public void LoadGame()
    {
        // With no file, nothing is changed and only the message is shown.
        if (!File.Exists(SavePath))
        {
            MessageSystem.Show("Сохранений нет.");
            return;
        }
        // Fields absent from the JSON keep SaveData's initial values.
        SaveData data = JsonUtility.FromJson<SaveData>(File.ReadAllText(SavePath));

        // Cleared so a door spawn set before loading cannot move the player on a later scene
        // change.
        HasSpawnPoint = false;

        // Убираем объекты, которые были взяты до сохранения
        foreach (string id in data.removedObjects)
        {
            // The destroy is deferred, so these objects remain findable until the end of the
            // frame.
            GameObject obj = GameObject.Find(id);
            if (obj != null) Destroy(obj);
        }

        // Головоломка 1: рычаг и кнопка
        GameObject leverObj = GameObject.Find("PuzzleLever");
        // Loading only switches puzzle objects on, pressed or opened. A saved false leaves the
        // object in its current state.
        if (leverObj != null && data.leverOn)
            leverObj.GetComponent<LeverController>().SetOn(silent: true);
        GameObject plateObj = GameObject.Find("PuzzlePlate");
        if (plateObj != null && data.platePressed)
            plateObj.GetComponent<PressurePlate>().RestorePressed();

        // Головоломка 2: сундук
        GameObject chestObj = GameObject.Find("PuzzleChest");
        if (chestObj != null && data.chestOpened)
            chestObj.GetComponent<ChestInteractable>().RestoreOpened();

        // Дверь
        GameObject doorObj = GameObject.Find("Door");
        if (doorObj != null && data.doorOpened)
            doorObj.GetComponent<DoorInteractable>().RestoreOpened();

        // Инвентарь
        if (Inventory.Instance != null)
        {
            // Cleared first so the saved list replaces the current items instead of appending.
            // Each Add raises InventoryChanged.
            Inventory.Instance.Clear();
            foreach (string id in data.itemIds)
            {
                ItemData it = GetItemById(id);
                if (it != null) Inventory.Instance.Add(it);
            }
        }

        // Журнал
        if (Journal.Instance != null)
        {
            // Journal.Add skips null or empty notes, so those are not restored.
            Journal.Instance.Clear();
            foreach (string n in data.notes)
                Journal.Instance.Add(n);
        }

        // Игрок
        GameObject player = GameObject.Find("Player");
        if (player != null)
        {
            Rigidbody2D rb = player.GetComponent<Rigidbody2D>();
            if (rb != null) rb.position = new Vector2(data.playerX, data.playerY);
        }

        // Фонарь
        if (LanternController.Instance != null)
        {
            LanternController.Instance.SetEnergy(data.lanternEnergy);
            // Toggle is used only on a mismatch. A save with the lantern on but 0 energy loads
            // with it off, because Toggle refuses to light at zero.
            if (data.lanternOn != LanternController.Instance.IsOn)
                LanternController.Instance.Toggle();
        }

        MessageSystem.Show("Игра загружена.");
    }
}
