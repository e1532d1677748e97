/*
 * Keeps a single GameManager across scenes; any later copy destroys itself in Awake.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        PersistentHelper.MarkPersistent(gameObject);
    }
}
