/*
 * Fades a sprite in while the lantern is lit and out while it is dark, and can make its collider
 * solid only while lit. It subscribes to LanternController.StateChanged from Update, because the
 * controller may appear later than this object. The callback only sets a target alpha and the
 * collider state. Each Update then moves the sprite's alpha toward that target.
 */
using UnityEngine;

public class MemoryObject : MonoBehaviour
{
    [SerializeField] float fadeSpeed = 4f;
    [Tooltip("Коллайдер активен только при горящем фонаре (для стен/мостов прошлого)")]
    [SerializeField] bool solidInPast = true;

    SpriteRenderer spriteRenderer;
    Collider2D col;
    /// <summary>
    /// Alpha the sprite moves toward: 1 while the lantern is on, 0 while it is off.
    /// </summary>
    float targetAlpha;
    bool subscribed;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        col = GetComponent<Collider2D>();
        targetAlpha = 0f;
        // With targetAlpha at 0 this starts the fade toward invisible, and Update continues it
        // until the alpha reaches 0.
        ApplyAlpha();
    }

    void Update()
    {
        // LanternController создаётся в MainRoom — подписываемся при появлении.
        if (!subscribed && LanternController.Instance != null)
        {
            LanternController.Instance.StateChanged += OnLanternChanged;
            subscribed = true;
            // Applies the lantern state at the moment of subscribing, so the object does not have
            // to wait for the next change.
            OnLanternChanged(LanternController.Instance.IsOn);
        }

        if (!Mathf.Approximately(spriteRenderer.color.a, targetAlpha))
        {
            ApplyAlpha();
        }
    }

    void OnDestroy()
    {
        if (subscribed && LanternController.Instance != null)
        {
            LanternController.Instance.StateChanged -= OnLanternChanged;
        }
    }

    void OnLanternChanged(bool isOn)
    {
        targetAlpha = isOn ? 1f : 0f;
        if (col != null)
        {
            // With solidInPast off, the collider stays disabled in both states.
            col.enabled = isOn && solidInPast;
        }
    }

    void ApplyAlpha()
    {
        // MoveTowards moves alpha by at most fadeSpeed per second. With the default 4 at 60 frames
        // a second, each frame moves about 0.067, so a full fade takes about a quarter second.
        float alpha = Mathf.MoveTowards(spriteRenderer.color.a, targetAlpha, fadeSpeed * Time.deltaTime);
        Color color = spriteRenderer.color;
        color.a = alpha;
        spriteRenderer.color = color;
    }
}
