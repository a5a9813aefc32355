using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ending canvas: shows the ending's text and lets the player go on playing past it.
/// </summary>
public class EndingManager : MonoBehaviour
{
    [Header("Ending Text")]
    public Text endingDisplay;

    public void PrintEnding(string endingText)
    {
        endingDisplay.text = endingText;
    }

    /// <summary>
    /// The continue button: from now on no Ending action is offered, and the rounds go on.
    /// </summary>
    public void ContinueGame()
    {
        GameManager.gameManager.decidedContinue = true;
        GameManager.gameManager.canvasManager.SetEndingAnimation(false);
        gameObject.SetActive(false);
        GameManager.gameManager.status = GameStatus.TimeSkip;
    }
}
