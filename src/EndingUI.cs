/*
 * The ending screen. Show copies the given frames, sets the first frame and the text, can show a
 * fully opaque flash, and opens the panel. Update then cycles the frames at stripFps and fades the
 * flash out over flashDuration. No code in this class clears playing, so the last ending shown
 * keeps looping.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Показывает финальный стоп-моушн: анимацию из кадров, вспышку и надпись.
public class EndingUI : MonoBehaviour
{
    [SerializeField] private GameObject panel;
    [SerializeField] private Image stripImage;
    [SerializeField] private Text endingText;
    [SerializeField] private Image flashImage;
    [SerializeField] private float stripFps = 6f;
    [SerializeField] private float flashDuration = 1.5f;

    private List<Sprite> frames = new List<Sprite>();
    private float frameTimer;
    private int frameIndex;
    private float flashTimer;
    private bool playing;

    public static EndingUI Instance { get; private set; }

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void Show(List<Sprite> endingFrames, string text, bool withFlash)
    {
        // The list is copied, so later changes to the caller's list do not affect playback. An
        // empty list leaves the panel closed.
        frames = new List<Sprite>(endingFrames);
        if (frames.Count == 0)
        {
            return;
        }

        frameIndex = 0;
        stripImage.sprite = frames[0];
        endingText.text = text;

        flashTimer = withFlash ? flashDuration : 0f;
        flashImage.gameObject.SetActive(flashTimer > 0f);
        if (flashTimer > 0f)
        {
            Color c = flashImage.color;
            c.a = 1f;
            flashImage.color = c;
        }

        panel.SetActive(true);
        playing = true;
    }

    void Update()
    {
        if (!playing)
        {
            return;
        }

        // Show does not reset frameTimer, so on the first Show the first Update moves straight
        // from frame 0 to frame 1. After that the frame changes every 1/stripFps seconds, about
        // 0.17 s at 6 fps.
        frameTimer -= Time.deltaTime;
        if (frameTimer <= 0f)
        {
            frameTimer = 1f / stripFps;
            frameIndex = (frameIndex + 1) % frames.Count;
            stripImage.sprite = frames[frameIndex];
        }

        if (flashTimer > 0f)
        {
            flashTimer -= Time.deltaTime;
            Color c = flashImage.color;
            // Alpha is the share of flash time left: with a 1.5 s flash and 0.75 s remaining,
            // alpha is 0.5.
            c.a = Mathf.Clamp01(flashTimer / flashDuration);
            flashImage.color = c;
            if (flashTimer <= 0f)
            {
                flashImage.gameObject.SetActive(false);
            }
        }
    }
}
