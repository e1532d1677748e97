/*
 * A ghost that is visible and interactable only while the lantern is lit. It subscribes to the
 * lantern's StateChanged once the lantern exists and immediately syncs with its current state.
 * When the lantern turns off, the ghost disables its collider, triggers a "disappear" animation,
 * closes any open dialogue and deactivates itself after a timer. Interact opens the dialogue
 * pages.
 */
using UnityEngine;

// Призрак: по команде фонаря то появляется, то исчезает. Диалог — при взаимодействии.
public class GhostNPC : Interactable
{
    [Tooltip("Страницы диалога")]
    [SerializeField] private string[] pages = { "..." };

    private Animator animator;
    private Collider2D col;
    private SpriteRenderer spriteRenderer;
    private float hideTimer;
    /// <summary>
    /// Guards against subscribing more than once, and tells OnDestroy whether there is anything to
    /// unsubscribe.
    /// </summary>
    private bool subscribed;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        col = GetComponent<Collider2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        // Начинаем невидимыми.
        if (col != null) col.enabled = false;
        if (spriteRenderer != null)
            spriteRenderer.enabled = false;
    }

    // Подписка — в Update, т.к. Awake может сработать ДО того, как появится фонарь
    private void Update()
    {
        if (!subscribed && LanternController.Instance != null)
        {
            LanternController.Instance.StateChanged += OnLanternChanged;
            subscribed = true;
            // Called right away so the ghost matches the lantern's state without waiting for the
            // next toggle.
            OnLanternChanged(LanternController.Instance.IsOn);
        }

        // Once the object is deactivated, Update stops. The subscription stays, so the lantern
        // event can still reactivate the ghost.
        if (hideTimer > 0f)
        {
            hideTimer -= Time.deltaTime;
            if (hideTimer <= 0f)
            {
                // После анимации исчезновения объект выключается.
                gameObject.SetActive(false);
            }
        }
    }

    private void OnDestroy()
    {
        if (subscribed && LanternController.Instance != null)
            LanternController.Instance.StateChanged -= OnLanternChanged;
    }

    private void OnLanternChanged(bool isOn)
    {
        if (isOn)
        {
            // Включение фонаря отменяет ожидание ухода.
            hideTimer = 0f;

            if (spriteRenderer != null)
                spriteRenderer.enabled = true;

            gameObject.SetActive(true);

            if (col != null) col.enabled = true;
        }
        else if (gameObject.activeSelf)
        {
            if (col != null) col.enabled = false;
            if (animator != null) animator.SetTrigger("disappear");
            // Counted down by Time.deltaTime in Update. If the lantern turns back on before 0.7 s
            // pass, the timer is zeroed and the ghost stays.
            hideTimer = 0.7f;

            // Свет пропал — закрывается и диалог.
            if (DialogueUI.Instance != null && DialogueUI.Instance.IsOpen)
                DialogueUI.Instance.Close();
        }
    }

    public override void Interact()
    {
        if (DialogueUI.Instance != null)
            DialogueUI.Instance.Show(pages);
    }
}
