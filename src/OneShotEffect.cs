/*
 * Keeps an effect alive for a fixed time each time its object is enabled, then deactivates the
 * object so it can be enabled again.
 */
using UnityEngine;

public class OneShotEffect : MonoBehaviour
{
    [Tooltip("Сколько секунд живёт эффект")]
    [SerializeField] float duration = 0.6f;
    [Tooltip("Аниматор с однократной анимацией (необязательно)")]
    [SerializeField] Animator animator;

    float timer;

    void OnEnable()
    {
        timer = duration;
        if (animator != null)
        {
            // Rebind followed by Update(0) restarts the animator from its first frame, so
            // re-enabling replays the animation.
            animator.Rebind();
            animator.Update(0f);
        }
    }

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0f)
        {
            gameObject.SetActive(false);
        }
    }
}
