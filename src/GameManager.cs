using UnityEngine;

/// <summary>
/// Plays the rounds of the game scene: the age goes on, an event is rolled and, once its texts are
/// shown, the choices; once the picked choice's texts are shown, the next round or the ending.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager gameManager;

    [Header("Scene References")]
    public CanvasManager canvasManager;
    public ActionManager actionManager;
    public GameObject planetObject;

    [Header("Stats")]
    public int wealth;
    public int happiness;

    [Header("Game Status")]
    [ReadOnly] public int roundNumber;
    [ReadOnly] public GameStatus status;
    [ReadOnly] public bool isPaused;
    [ReadOnly] public bool decidedContinue;

    private bool _eventRolled;
    private string _endingText;

    private void Awake()
    {
        // Each load of the game scene brings a new manager.
        gameManager = this;
    }

    private void Start()
    {
        canvasManager.UpdateStatusDisplay();
        AudioManager.audioManager.PlayMusic();
    }

    private void Update()
    {
        // Nothing goes on while a menu is open or a message is on screen.
        if (isPaused || canvasManager.isDisplaying)
        {
            return;
        }

        if (canvasManager.messageStack.Count > 0)
        {
            canvasManager.ShowText();
            return;
        }

        switch (status)
        {
            case GameStatus.TimeSkip:
                if (!_eventRolled)
                {
                    NewRound();
                }
                else
                {
                    // The event's texts have all been shown.
                    _eventRolled = false;
                    actionManager.RollNewActions();
                }
                break;
            case GameStatus.Aftermatch:
                if (_endingText != null)
                {
                    ShowEnding();
                }
                else
                {
                    status = GameStatus.TimeSkip;
                }
                break;
        }
    }

    private void NewRound()
    {
        roundNumber++;
        canvasManager.UpdateAgeDisplay();
        _eventRolled = true;
        actionManager.RollNewEvent();
    }

    public void ChangeStats(int wealthChange, int happinessChange)
    {
        wealth += wealthChange;
        happiness += happinessChange;
        canvasManager.UpdateStatusDisplay();
    }

    /// <summary>
    /// Called during a choice; the ending comes once that choice's texts have been shown.
    /// </summary>
    public void SetEnding(string endingText)
    {
        _endingText = endingText;
    }

    private void ShowEnding()
    {
        status = GameStatus.Ending;
        canvasManager.SetEndingAnimation(true);
        canvasManager.EndingCanvas(ref _endingText);
        _endingText = null;
    }
}
