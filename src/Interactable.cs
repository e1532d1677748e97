using UnityEngine;

// Базовый класс для всего, до чего можно дотронуться.
public class Interactable : MonoBehaviour
{
    [Tooltip("Текст подсказки, например: Прочитать / Открыть / Подобрать")]
    [SerializeField] private string promptText = "Взаимодействовать";

    public string PromptText => promptText;

    /// <summary>
    /// Replaces the Inspector prompt at runtime.
    /// </summary>
    public void SetPrompt(string text)
    {
        promptText = text;
    }

    // Действие при взаимодействии. Базовый вариант — только пишет в лог.
    public virtual void Interact()
    {
        Debug.Log("Взаимодействие с " + name);
    }
}
