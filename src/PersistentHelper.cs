/*
 * Tracks the roots kept across scene loads by root name. The first root with a given name
 * survives, and later roots with that name are reported as duplicates.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PersistentHelper
{
    /// <summary>
    /// Keyed by the root's name, so two different roots with the same name count as copies of each
    /// other.
    /// </summary>
    static readonly Dictionary<string, GameObject> persistentRoots = new Dictionary<string, GameObject>();

    // Доменная перезагрузка сбрасывает статику — чистим реестр на старте.
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
    static void ResetRegistry()
    {
        persistentRoots.Clear();
    }

    public static bool HasPersistentCopy(GameObject candidate)
    {
        var root = candidate.transform.root.gameObject;
        if (!persistentRoots.TryGetValue(root.name, out var existing))
        {
            return false;
        }

        if (existing == null)
        {
            // Старая копия уничтожена (смена сцены) — забываем и разрешаем выжить новой.
            persistentRoots.Remove(root.name);
            return false;
        }

        // The registered root itself is not a duplicate, so asking again for the same object
        // returns false.
        return existing != root;
    }

    public static void MarkPersistent(GameObject candidate)
    {
        var root = candidate.transform.root.gameObject;
        persistentRoots[root.name] = root;
        // DontDestroyOnLoad acts on the whole root, which is why both methods work with the root
        // and not the candidate.
        Object.DontDestroyOnLoad(root);
    }
}
