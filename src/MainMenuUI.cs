/*
 * Main menu buttons plus a separate sprite-swapping button behaviour. New Game resets GameSaver's
 * session state and loads the first scene. Continue sets GameSaver.LoadOnStart, so GameSaver's
 * Update loads the save on the next scene change. MenuButton swaps its Image sprite on hover,
 * press and release, and skips any state whose sprite is not assigned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Главное меню: новая игра, продолжение, выход.
public class MainMenuUI : MonoBehaviour
{
    [SerializeField] private Button newGameButton;
    [SerializeField] private Button continueButton;
    [SerializeField] private Button exitButton;

    private void Awake()
    {
        if (newGameButton != null) newGameButton.onClick.AddListener(NewGame);
        if (continueButton != null) continueButton.onClick.AddListener(Continue);
        if (exitButton != null) exitButton.onClick.AddListener(Exit);
        // Checked once in Awake, so Continue is clickable only when the save file already exists.
        if (continueButton != null) continueButton.interactable = GameSaver.HasSave();
    }

    public void NewGame()
    {
        GameSaver.StartNewGame();
        // StartNewGame runs before the load, so its flags are in place when GameSaver sees the
        // scene change.
        SceneManager.LoadScene("SampleScene");
    }

    public void Continue()
    {
        // The save is not read here; GameSaver reads it after the scene change.
        GameSaver.LoadOnStart = true;
        SceneManager.LoadScene("SampleScene");
    }

    public void Exit()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
}

// Меняет спрайт кнопки при наведении/нажатии: normal / hover / pressed.
public class MenuButton : MonoBehaviour, UnityEngine.EventSystems.IPointerEnterHandler,
    UnityEngine.EventSystems.IPointerExitHandler,
    UnityEngine.EventSystems.IPointerDownHandler,
    UnityEngine.EventSystems.IPointerUpHandler
{
    [SerializeField] private Sprite normalSprite;
    [SerializeField] private Sprite hoverSprite;
    [SerializeField] private Sprite pressedSprite;

    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
        if (image != null && normalSprite != null) image.sprite = normalSprite;
    }

    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (image != null && hoverSprite != null) image.sprite = hoverSprite;
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (image != null && normalSprite != null) image.sprite = normalSprite;
    }

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (image != null && pressedSprite != null) image.sprite = pressedSprite;
    }

    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Release returns to the hover sprite, not the normal one.
        if (image != null && hoverSprite != null) image.sprite = hoverSprite;
    }
}
