using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.Rendering.Universal;

public class CameraFollow : MonoBehaviour
{
    [SerializeField] private Transform target;
    [Tooltip("Тайлмап, чьи нарисованные границы ограничивают камеру. " +
             "При смене сцены скрипт сам переищет слой Floor — значение в поле служит подсказкой-стартом")]
    [SerializeField] private Tilemap boundsTilemap;
    [SerializeField] private float smoothTime = 0.15f;

    private Vector3 velocity;
    private Camera cam;
    private PixelPerfectCamera pixelPerfect;
    private string lastSceneName = ""; // запоминает, в какой сцене границы уже найдены

    void Awake()
    {
        cam = GetComponent<Camera>();
        pixelPerfect = GetComponent<PixelPerfectCamera>();
    }

    void LateUpdate()
    {
        if (target == null) return;

        // Границы камеры должны жить в текущей сцене: слои Floor в разных сценах разные,
        // а ссылка в инспекторе одна на всех. Переискиваем при каждой смене сцены.
        string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        if (sceneName != lastSceneName)
        {
            lastSceneName = sceneName;
            // The object named Floor replaces the inspector value. If it is missing or has no
            // Tilemap, bounds are dropped and the camera follows without clamping.
            GameObject floorObj = GameObject.Find("Floor");
            if (floorObj != null && floorObj.GetComponent<Tilemap>() != null)
                boundsTilemap = floorObj.GetComponent<Tilemap>();
            else
                boundsTilemap = null;
        }

        Vector3 targetPos = new Vector3(target.position.x, target.position.y, transform.position.z);
        Vector3 smooth = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, smoothTime);

        // Границы берем из пола: лабиринт — реальные стены, дом — край пленки.
        if (boundsTilemap != null)
        {
            Bounds b = boundsTilemap.localBounds;
            // Both corners go through the tilemap's transform, so a moved tilemap still clamps
            // where it is drawn.
            Vector2 min = boundsTilemap.LocalToWorld(b.min);
            Vector2 max = boundsTilemap.LocalToWorld(b.max);

            // Полувысота и полуширина кадра камеры: у PixelPerfectCamera размер из PPU,
            // у обычной — orthographicSize и соотношение сторон экрана.
            float halfH = pixelPerfect != null
                ? pixelPerfect.refResolutionY / (2f * pixelPerfect.assetsPPU)
                : cam.orthographicSize;
            // Example: refResolutionY 180 with PPU 16 gives halfH 5.625. At 16:9 that makes halfW
            // 10.
            float halfW = halfH * cam.aspect;

            // A level narrower than the view is centred rather than clamped, since min.x + halfW
            // would then exceed max.x - halfW.
            if (max.x - min.x < halfW * 2f) smooth.x = (min.x + max.x) * 0.5f;
            else smooth.x = Mathf.Clamp(smooth.x, min.x + halfW, max.x - halfW);

            if (max.y - min.y < halfH * 2f) smooth.y = (min.y + max.y) * 0.5f;
            else smooth.y = Mathf.Clamp(smooth.y, min.y + halfH, max.y - halfH);
        }

        // z is kept so the camera stays at its own depth in front of the scene.
        transform.position = new Vector3(smooth.x, smooth.y, transform.position.z);
    }
}
