/*
 * Chooses an ending when the player uses the altar, reading the lantern, inventory and journal
 * singletons at that moment and passing frames and text to the ending screen. The lantern check
 * comes first, so an unlit lantern gives the dark ending even when the artifact and journal notes
 * are present.
 */
using System.Collections.Generic;
using UnityEngine;

// Алтарь — финал игры. Выбор зависит от состояния мира:
// без фонаря — тьма; со светом без артефакта или дневника — эхо;
// со светом + артефакт + дневник — возвращение имён (истинный финал).
public class AltarInteractable : Interactable
{
    [Tooltip("Кадры тёмной концовки")]
    [SerializeField] private List<Sprite> darkFrames = new List<Sprite>();
    [Tooltip("Кадры светлой концовки")]
    [SerializeField] private List<Sprite> lightFrames = new List<Sprite>();
    [SerializeField] private string darkText = "Пустота\n\nТьма поглотила фонарь. Город забыл тебя первым.";
    [SerializeField] private string echoText = "Эхо\n\nСвет остался гореть. Город вспомнил не всех — но тебя запомнил навсегда.";
    [SerializeField] private string trueText = "Возвращение имён\n\nАртефакт вернулся к Сердцу. Имена вернулись жителям, брат вышел из тени. Город снова помнит.";

    public override void Interact()
    {
        // Without an ending screen the interaction does nothing and shows no message.
        if (EndingUI.Instance == null)
        {
            return;
        }

        // A missing singleton counts as false, so a scene with no lantern controller gets the dark
        // ending.
        bool lampOn = LanternController.Instance != null && LanternController.Instance.IsOn;
        bool hasArtifact = Inventory.Instance != null && Inventory.Instance.Has("artifact");
        // A single note is enough for the journal to count as filled.
        bool journalFilled = Journal.Instance != null && Journal.Instance.Notes.Count > 0;

        if (!lampOn)
        {
            EndingUI.Instance.Show(darkFrames, darkText, false);
        }
        else if (hasArtifact && journalFilled)
        {
            // Only the true ending passes true, which turns on the flash in the ending screen.
            EndingUI.Instance.Show(lightFrames, trueText, true);
        }
        else
        {
            // Включённый фонарь без доказательств — концовка-эхо.
            EndingUI.Instance.Show(lightFrames, echoText, false);
        }
    }
}
