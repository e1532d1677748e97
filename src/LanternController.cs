/*
 * Lantern that the F key switches on and off. Energy drains while it is lit (except during
 * dialogue) and regenerates while it is off. SetState is the single point that changes IsOn. It
 * updates the Light2D, shows the activation effect on lighting, and raises StateChanged, which
 * GhostNPC listens to. Energy reaching zero forces the lantern off, and Toggle refuses to light it
 * again until energy is above zero.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;

// Фонарь с запасом энергии. Синглтон: LanternController.Instance.
public class LanternController : MonoBehaviour
{
    public static LanternController Instance { get; private set; }

    [Header("Энергия")]
    [SerializeField] private float maxEnergy = 100f;
    [SerializeField] private float drainPerSecond = 12f;
    [SerializeField] private float regenPerSecond = 6f;

    [Header("Свет")]
    [SerializeField] private Light2D lanternLight;
    [SerializeField] private float lightIntensity = 1.2f;
    [SerializeField] private float flickerStrength = 0.12f;
    [SerializeField] private float flickerSpeed = 9f;

    [Header("Эффекты")]
    [Tooltip("Вспышка активации воспоминаний (включается при зажигании фонаря)")]
    [SerializeField] private GameObject activationFX;

    private float flickerSeed;

    public bool IsOn { get; private set; }
    public float Energy { get; private set; }
    public float MaxEnergy => maxEnergy;

    public event System.Action<bool> StateChanged;

    private void Awake()
    {
        // Лишняя копия уничтожается, если уже есть другой экземпляр.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        // Every instance starts at full energy, and IsOn starts false.
        Energy = maxEnergy;
        // A random offset into the Perlin noise so flicker does not start from the same pattern
        // each run.
        flickerSeed = Random.value * 100f;
        ApplyLight();
    }

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    private void Update()
    {
        var kb = Keyboard.current;
        if (kb != null && kb.fKey.wasPressedThisFrame)
            Toggle();

        // Пока идёт разговор — энергия не тратится.
        bool inDialogue = DialogueUI.Instance != null && DialogueUI.Instance.IsOpen;

        if (IsOn)
        {
            // During dialogue the energy holds steady, but the flicker below keeps running.
            if (!inDialogue)
            {
                Energy -= drainPerSecond * Time.deltaTime;
                // At the default 12 per second, a full 100 lasts about 8.3 s before the lantern
                // shuts itself off.
                if (Energy <= 0f)
                {
                    Energy = 0f;
                    SetState(false);
                }
            }
            Flicker();
        }
        else
        {
            // Regeneration runs only while the lantern is off. At 6 per second, 0 to 100 takes
            // about 16.7 s, and the value is capped at maxEnergy.
            Energy = Mathf.Min(maxEnergy, Energy + regenPerSecond * Time.deltaTime);
        }
    }

    public void Toggle()
    {
        // Turning off is always allowed; turning on needs energy above zero.
        if (!IsOn && Energy <= 0f) return;
        SetState(!IsOn);
    }

    public void Refill()
    {
        Energy = maxEnergy;
    }

    // Для загрузки игры: точное значение энергии.
    public void SetEnergy(float value)
    {
        // Clamped to 0..maxEnergy; for example 150 becomes 100 and -5 becomes 0.
        Energy = Mathf.Clamp(value, 0f, maxEnergy);
    }

    // Разовая трата энергии.
    public void SpendEnergy(float amount)
    {
        Energy = Mathf.Max(0f, Energy - amount);
        // Spending down to zero while lit forces the lantern off and raises StateChanged.
        if (Energy <= 0f && IsOn)
            SetState(false);
    }

    private void SetState(bool on)
    {
        // No change means no light update and no event.
        if (IsOn == on) return;
        IsOn = on;
        ApplyLight();

        // The effect object is only activated here, never deactivated.
        if (on && activationFX != null)
            activationFX.SetActive(true);

        StateChanged?.Invoke(on);
    }

    private void ApplyLight()
    {
        if (lanternLight == null) return;
        lanternLight.enabled = IsOn;
        lanternLight.intensity = lightIntensity;
    }

    private void Flicker()
    {
        if (lanternLight == null) return;
        float noise = Mathf.PerlinNoise(flickerSeed, Time.time * flickerSpeed);
        // Noise in 0..1 scales intensity by ±flickerStrength. With the defaults, noise 0.5 gives
        // 1.2, and noise 1 gives 1.2 × 1.12 = 1.344.
        lanternLight.intensity = lightIntensity * (1f + (noise - 0.5f) * 2f * flickerStrength);
    }
}
