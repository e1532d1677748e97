/*
 * A single persistent dialogue panel. Show stores a page array and shows page 0, each Advance
 * moves to the next page, and stepping past the last page hides the panel. If PersistentHelper
 * reports an existing persistent copy, the new object destroys itself before setting Instance.
 */
using UnityEngine;
using UnityEngine.UI;

// Общая панель диалога: показывает страницы по очереди, закрывается после последней.
public class DialogueUI : MonoBehaviour
{
    [SerializeField] private GameObject panel;
    [SerializeField] private Text text;

    private string[] pages = new string[0];
    private int index;

    public static DialogueUI Instance { get; private set; }
    public bool IsOpen => panel.activeSelf;

    void Awake()
    {
        if (PersistentHelper.HasPersistentCopy(gameObject))
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        PersistentHelper.MarkPersistent(gameObject);
        panel.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void Show(string[] newPages)
    {
        // Null or empty input is ignored and leaves the previous pages and panel state as they
        // were.
        if (newPages == null || newPages.Length == 0)
        {
            return;
        }

        pages = newPages;
        index = 0;
        panel.SetActive(true);
        ShowPage();
    }

    // Вызывается кнопкой: следующая страница или закрытие.
    public void Advance()
    {
        // With three pages the index goes 0→1→2, and the third Advance reaches 3 and closes the
        // panel.
        index++;
        if (index >= pages.Length)
        {
            Close();
            return;
        }
        ShowPage();
    }

    public void Close()
    {
        panel.SetActive(false);
    }

    private void ShowPage()
    {
        text.text = pages[index];
    }
}
