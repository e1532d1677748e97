using UnityEngine;

// Камера живёт между сценами в единственном экземпляре.
public class CameraManager : MonoBehaviour
{
    private static CameraManager Instance;

    void Awake()
    {
        // если камера уже есть - удаляем эту копию
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        PersistentHelper.MarkPersistent(gameObject);
    }
}
