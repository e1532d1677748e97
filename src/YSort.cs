/*
 * Sets the sprite's sorting order each frame from its height, so objects lower on screen draw in
 * front.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class YSort : MonoBehaviour
{
    [Tooltip("База порядка отрисовки (к ней добавляется высотная поправка)")]
    [SerializeField] int baseOrder = 100;

    SpriteRenderer spriteRenderer;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void LateUpdate()
    {
        if (spriteRenderer == null)
        {
            return;
        }
        // Each 0.1 world units lower adds one to the order. At y = 2.34 the order is 100 − 23 =
        // 77, and at y = −1 it is 110.
        spriteRenderer.sortingOrder = baseOrder + Mathf.RoundToInt(-transform.position.y * 10f);
    }
}
