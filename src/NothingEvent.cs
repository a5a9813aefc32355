/*
 * Unlike the base event, places no cue, plays no sound, applies no default stat change and is not
 * removed from the pool when isUnique is set; it only shows text and may restore happiness.
 */
using UnityEngine;

[System.Serializable]
public class NothingEvent : PlanetEventBase, IPlanetEvent
{
    [Header("Event Picked - Conditional Outcome")]
    [TextArea] public string[] conditionalOutcome;
    public int lessHappinessConditional;
    public int happinessRestored;
    
    public new void OnPicked()
    {
        // Example: with lessHappinessConditional 3, a happiness of 2 passes happinessRestored as
        // the happiness change and shows the conditional text, while 3 shows the default text.
        if (GameManager.gameManager.happiness < lessHappinessConditional)
        {
            GameManager.gameManager.ChangeStats(0, happinessRestored);
            LessHappyOutcome();
        }
        else
        {
            DefaultOutcome();
        }
    }

    private void DefaultOutcome()
    {
        GameManager.gameManager.canvasManager.AddMessage(eventDescription);
        
        GameManager.gameManager.canvasManager.AddMessage(defaultOutcome);
    }

    private void LessHappyOutcome()
    {
        
        GameManager.gameManager.canvasManager.AddMessage(eventDescription);

        GameManager.gameManager.canvasManager.AddMessage(conditionalOutcome);
    }
}
