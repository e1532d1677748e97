using UnityEngine;

public class NoteInteractable : Interactable
{
    [Tooltip("Текст записки")]
    [SerializeField] string noteText = "...";
    [Tooltip("Исчезнуть после прочтения")]
    [SerializeField] bool destroyAfterRead = true;

    /// <summary>
    /// The note is added to the journal before saving so the save includes it. Destroy runs last.
    /// </summary>
    public override void Interact()
    {
        MessageSystem.Show("Записка: " + noteText);
        if (Journal.Instance != null)
        {
            Journal.Instance.Add(noteText);
        }
        if (GameSaver.Instance != null)
        {
            GameSaver.Instance.SaveGame();
        }

        if (destroyAfterRead)
        {
            Destroy(gameObject);
        }
    }
}
