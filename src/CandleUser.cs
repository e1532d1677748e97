/*
 * Lets the R key trade one inventory candle for a refilled, lit lantern. Each frame it picks up
 * the lantern and inventory singletons if it has not found them yet, so it works even when those
 * objects appear after this component.
 */
using UnityEngine;
using UnityEngine.InputSystem;

// Свеча в инвентаре: клавиша R заправляет/зажигает фонарь и тратит одну свечу.
public class CandleUser : MonoBehaviour
{
    [Tooltip("Id предмета-свечи в инвентаре")]
    [SerializeField] private string candleItemId = "candle";

    private LanternController lantern;
    private Inventory inventory;

    void Update()
    {
        if (lantern == null) lantern = LanternController.Instance;
        if (inventory == null) inventory = Inventory.Instance;

        Keyboard keyboard = Keyboard.current;
        if (keyboard == null) return;

        if (keyboard.rKey.wasPressedThisFrame)
        {
            UseCandle();
        }
    }

    public void UseCandle()
    {
        if (lantern == null || inventory == null)
        {
            Debug.LogWarning("Свеча: фонарь или инвентарь ещё не готовы.");
            return;
        }

        // With no candle the method returns here, so nothing is removed and the lantern is
        // untouched.
        if (!inventory.Has(candleItemId))
        {
            Debug.Log("Свечей нет.");
            return;
        }

        inventory.Remove(candleItemId);
        lantern.Refill();

        // Toggle runs only when the lantern is off, so a candle used on a lit lantern does not put
        // it out.
        if (!lantern.IsOn)
        {
            lantern.Toggle();
        }

        Debug.Log("Свеча зажжена — фонарь заправлен.");
    }
}
