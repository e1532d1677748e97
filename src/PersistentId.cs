/*
 * Holds a fixed identifier string set in the Inspector and exposes it read-only.
 */
using UnityEngine;

public class PersistentId : MonoBehaviour
{
    [Tooltip("Уникальный стабильный идентификатор (меняется только вручную)")]
    [SerializeField] string id;

    public string Id => id;
}
