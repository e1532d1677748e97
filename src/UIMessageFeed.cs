/*
 * Displays the latest message in a label for a set time, and registers itself as MessageSystem's
 * feed while it exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessageFeed : MonoBehaviour
{
    [SerializeField] Text label;
    [SerializeField] float showSeconds = 3.5f;

    float timer;

    void Awake()
    {
        MessageSystem.Instance = this;
    }

    void OnDestroy()
    {
        // Clears the static reference only if it still points here, so a feed registered later is
        // not unset.
        if (MessageSystem.Instance == this)
        {
            MessageSystem.Instance = null;
        }
    }

    public void Show(string text)
    {
        label.text = text;
        // A new message replaces the old one and restarts the timer at the full showSeconds.
        timer = showSeconds;
        label.gameObject.SetActive(true);
    }

    void Update()
    {
        // Zero or below means nothing is showing, so the label is left alone.
        if (timer <= 0f)
        {
            return;
        }

        timer -= Time.deltaTime;
        if (timer <= 0f)
        {
            label.gameObject.SetActive(false);
        }
    }
}
