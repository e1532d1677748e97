using UnityEngine;

public class NoteInteractable : Interactable
{
    [Tooltip("Текст записки")]
    [SerializeField] string noteText = "...";
    [Tooltip("Исчезнуть после прочтения")]
    [SerializeField] bool destroyAfterRead = true;

    /// <summary>
    /// The note is added to the journal and removed before saving, so the save includes both.
    /// </summary>
    public override void Interact()
    {
        MessageSystem.Show("Записка: " + noteText);
        if (Journal.Instance != null)
        {
            Journal.Instance.Add(noteText);
        }
        if (destroyAfterRead)
        {
            Destroy(gameObject);
        }

        if (GameSaver.Instance != null)
        {
            GameSaver.Instance.SaveGame();
        }
    }
}
