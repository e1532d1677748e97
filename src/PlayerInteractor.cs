/*
 * Finds the nearest interactable within a radius each frame, shows an "[E]" prompt above it and
 * calls its Interact when E is pressed. While a dialogue is open, an E press advances the dialogue
 * instead and the frame ends there, so one press never does both. The prompt is a TextMesh child
 * built in Awake and hidden whenever there is no target.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerInteractor : MonoBehaviour
{
    [Tooltip("Радиус поиска объектов вокруг героя")]
    [SerializeField] float radius = 0.9f;
    [Tooltip("Какие слои проверять (слой Interactable)")]
    [SerializeField] LayerMask interactableMask;

    Rigidbody2D rb;
    Interactable currentTarget;
    // Подсказка-текст рисуется через TextMesh (работает без шрифт-ассетов)
    TextMesh hint;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        var obj = new GameObject("InteractionHint");
        obj.transform.SetParent(transform, false);
        hint = obj.AddComponent<TextMesh>();
        hint.fontSize = 32;
        hint.characterSize = 0.12f;
        hint.anchor = TextAnchor.LowerCenter;
        hint.alignment = TextAlignment.Center;
        hint.color = new Color(0.93f, 0.89f, 0.78f);
        hint.font = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
        var meshRenderer = obj.GetComponent<MeshRenderer>();
        // The renderer must use the font's own material for the TextMesh glyphs to draw.
        meshRenderer.sharedMaterial = hint.font.material;
        meshRenderer.sortingOrder = 10;
        obj.SetActive(false);
    }

    void Update()
    {
        var keyboard = Keyboard.current;
        // E при открытом диалоге — двигает текст дальше, иначе взаимодействие
        if (keyboard != null && keyboard.eKey.wasPressedThisFrame
            && DialogueUI.Instance != null && DialogueUI.Instance.IsOpen)
        {
            DialogueUI.Instance.Advance();
            // Returning here also skips FindTarget and UpdateHint, so the prompt keeps its
            // previous state for this frame.
            return;
        }

        FindTarget();
        UpdateHint();

        if (keyboard != null && keyboard.eKey.wasPressedThisFrame
            && currentTarget != null)
        {
            currentTarget.Interact();
        }
    }

    void FindTarget()
    {
        Collider2D[] hits = Physics2D.OverlapCircleAll(rb.position, radius, interactableMask);
        // Reset first, so that when there are no hits, or no hit carries an Interactable, there is
        // no target.
        currentTarget = null;
        float best = float.MaxValue;
        foreach (var hit in hits)
        {
            var interactable = hit.GetComponent<Interactable>();
            if (interactable == null)
            {
                continue;
            }
            // Measured to the collider's transform position, not to the nearest point of the
            // collider.
            float dist = Vector2.Distance(rb.position, hit.transform.position);
            // Strict less-than keeps the first of equally distant hits.
            if (dist < best)
            {
                best = dist;
                currentTarget = interactable;
            }
        }
    }

    void UpdateHint()
    {
        if (currentTarget == null)
        {
            hint.gameObject.SetActive(false);
            return;
        }
        hint.gameObject.SetActive(true);
        // Placed 0.75 units above the target's pivot; the LowerCenter anchor puts the bottom of
        // the text there.
        hint.transform.position = currentTarget.transform.position + Vector3.up * 0.75f;
        hint.text = "[E] " + currentTarget.PromptText;
    }
}
