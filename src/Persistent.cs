/*
 * Keeps the first copy of its root object across scene loads and destroys any later object whose
 * root has the same name.
 */
using UnityEngine;

public class Persistent : MonoBehaviour
{
    void Awake()
    {
        if (PersistentHelper.HasPersistentCopy(gameObject))
        {
            Debug.Log($"Удален дубликат {gameObject.name}");
            Destroy(gameObject);
            return;
        }

        Debug.Log($"ОбЪект сохранен {gameObject.name}");
        PersistentHelper.MarkPersistent(gameObject);
    }
}
