/*
 * Gives every rolled event its default behaviour: always eligible. When picked, it places its
 * cosmetic, leaves the event pool if unique, plays its sound, applies stat changes and queues its
 * description followed by its default outcome text.
 */
using UnityEngine;

[System.Serializable]
public class PlanetEventBase : MonoBehaviour, IPlanetEvent
{
    [Header("Event Display")]
    [TextArea] public string eventDescription;
    public bool isUnique;
    
    [Header("Event Picked - Default Outcome")]
    [TextArea] public string[] defaultOutcome;
   
    [Header("Default Stats Changes")]
    public int wealthChange;
    public int happinessChange;
    
    [Header("Cues")]
    public AudioClip soundCue;
    public Sprite visualCue;
    public CosmeticType visualType;
    public bool randomVisualHue;

    public bool CheckRequirments()
    {
        return true;
    }

    public string GetDescription()
    {
        return eventDescription;
    }

    public bool IsUnique()
    {
        return isUnique;
    }

    public void OnPicked()
    {
        if (visualCue != null)
        {
            GameManager.gameManager.planetObject.GetComponent<Planet>().PlaceCosmetic(visualCue, visualType, randomVisualHue);
        }

        // Removing this object from the event pool means it cannot be rolled again, and recording
        // it in chosenUniqueEvents lets CheckForEvent report it.
        if (isUnique)
        {
            GameManager.gameManager.actionManager.UniqueEvent(gameObject);
        }
        
        if (soundCue != null)
        {
            AudioManager.audioManager.PlaySFX(soundCue);
        }
        
        GameManager.gameManager.ChangeStats(wealthChange, happinessChange);

        GameManager.gameManager.canvasManager.AddMessage(eventDescription);

        GameManager.gameManager.canvasManager.AddMessage(defaultOutcome);
    }
}
