/*
 * Shows the shared cue, handles uniqueness and shows the description, then chooses one of two
 * outcomes. If conditionalAction is among the chosen unique actions, it applies the conditional
 * sound, stats and text; otherwise it applies the default ones. Only one set of stat changes is
 * applied on each pick.
 */
using UnityEngine;

[System.Serializable]
public class OneConditionalEvent : PlanetEventBase, IPlanetEvent
{
    [Header("Event Picked - Conditional Outcome")]
    [TextArea] public string[] conditionalOutcome;
    public GameObject conditionalAction;
    
    [Header("Conditional Sound Cue and Stat Changes")]
    public AudioClip conditionalSoundCue;
    public int conditionalWealth;
    public int conditionalHappiness;
    
    /// <summary>
    /// Base OnPicked is not called, because it would apply the default sound, stats and text on top
    /// of the conditional outcome.
    /// </summary>
    public new void OnPicked()
    {
        if (visualCue != null)
        {
            GameManager.gameManager.planetObject.GetComponent<Planet>().PlaceCosmetic(visualCue, visualType, randomVisualHue);
        }
        
        if (isUnique)
        {
            GameManager.gameManager.actionManager.UniqueEvent(gameObject);
        }

        // The description is queued before either outcome, so it always comes before the outcome
        // text.
        GameManager.gameManager.canvasManager.AddMessage(eventDescription);

        if (GameManager.gameManager.actionManager.CheckForAction(conditionalAction))
        {
            ConditionalOutcome();
        }
        else
        {
            DefaultOutcome();
        }
    }

    private void DefaultOutcome()
    {
        if (soundCue != null)
        {
            AudioManager.audioManager.PlaySFX(soundCue);
        }
        
        GameManager.gameManager.ChangeStats(wealthChange, happinessChange);

        GameManager.gameManager.canvasManager.AddMessage(defaultOutcome);
    }

    private void ConditionalOutcome()
    {
        if (conditionalSoundCue != null)
        {
            AudioManager.audioManager.PlaySFX(conditionalSoundCue);
        }

        GameManager.gameManager.ChangeStats(conditionalWealth, conditionalHappiness);

        GameManager.gameManager.canvasManager.AddMessage(conditionalOutcome);
    }
    
}
