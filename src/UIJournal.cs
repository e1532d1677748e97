/*
 * Shows the journal's notes in a panel toggled with J. The text is rebuilt on each Changed event
 * and on each toggle. It binds to Journal.Instance from Update once that exists.
 */
using System.Text;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class UIJournal : MonoBehaviour
{
    [SerializeField] GameObject panel;
    [SerializeField] Text notesText;

    Journal journal;

    void Update()
    {
        // Journal создаётся в MainRoom — подписываемся при появлении.
        if (journal == null && Journal.Instance != null)
        {
            journal = Journal.Instance;
            journal.Changed += Refresh;
            Refresh();
        }

        var keyboard = Keyboard.current;
        if (keyboard != null && keyboard.jKey.wasPressedThisFrame)
        {
            // J works even before the journal is found; Refresh then shows the empty-journal text.
            Toggle();
        }
    }

    void OnDestroy()
    {
        if (journal != null)
        {
            journal.Changed -= Refresh;
        }
    }

    public void Toggle()
    {
        panel.SetActive(!panel.activeSelf);
        Refresh();
    }

    void Refresh()
    {
        if (notesText == null)
        {
            return;
        }
        // This also covers the time before the journal has been found.
        if (journal == null || journal.Notes.Count == 0)
        {
            notesText.text = "Журнал пуст. Записки найдутся в деревне...";
            return;
        }
        var sb = new StringBuilder();
        for (int i = 0; i < journal.Notes.Count; i++)
        {
            // Each note gets a leading dash and is followed by a blank line. Notes "a" and "b"
            // become "— a", a blank line, "— b" and a blank line.
            sb.Append("— ").Append(journal.Notes[i]).Append("\n\n");
        }
        notesText.text = sb.ToString();
    }
}
