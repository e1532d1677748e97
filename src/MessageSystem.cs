/*
 * Logs each message and also forwards it to the registered on-screen feed when one is set.
 */
using UnityEngine;

public static class MessageSystem
{
    public static UIMessageFeed Instance { get; set; }

    public static void Show(string text)
    {
        Debug.Log(text);
        if (Instance != null)
        {
            Instance.Show(text);
        }
    }
}
