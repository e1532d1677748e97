/*
 * Keeps an ordered list of note strings as a singleton and raises Changed after each Add and
 * Clear. GameSaver copies the list into saves and rebuilds it on load.
 */
using System.Collections.Generic;
using UnityEngine;

// Журнал воспоминаний. Синглтон: Journal.Instance.
public class Journal : MonoBehaviour
{
    public static Journal Instance { get; private set; }

    [SerializeField] private List<string> notes = new List<string>();

    public event System.Action Changed;

    private void Awake()
    {
        if (PersistentHelper.HasPersistentCopy(gameObject))
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        PersistentHelper.MarkPersistent(gameObject);
    }

    private void OnDestroy()
    {
        // Only the registered instance clears Instance, so a destroyed duplicate leaves it intact.
        if (Instance == this) Instance = null;
    }

    public IReadOnlyList<string> Notes => notes;

    public void Add(string noteText)
    {
        // Null or empty text is ignored and raises no event.
        if (string.IsNullOrEmpty(noteText)) return;
        notes.Add(noteText);
        Changed?.Invoke();
    }

    public void Clear()
    {
        notes.Clear();
        Changed?.Invoke();
    }
}
