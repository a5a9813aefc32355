/*
 * Gives every choosable action its default behaviour: always eligible and shows its description.
 * When chosen, it unlocks the listed actions and events, handles the Unique and Ending types,
 * places a cosmetic, plays a sound, applies stat changes and queues its text. Subclasses hide
 * members with new and list IPlanetAction again, so calls made through that interface reach their
 * versions.
 */
using UnityEngine;

[System.Serializable]
public class PlanetActionBase : MonoBehaviour, IPlanetAction
{
    [Header("Action Display")]
    [TextArea] public string actionDescription;
    public ActionType actionType;

    [Header("Action Picked")]
    [TextArea] public string[] textOnChoice;
    public PoolVariable[] unlocksActions;
    public PoolVariable[] unlocksEvents;

    [Header("Stats Changes")] 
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
        return actionDescription;
    }

    public ActionType WhatActionType()
    {
        return actionType;
    }

    public void OnChoice()
    {
        // The unlock arrays must not be null, since Length is read directly; an empty array skips
        // the call.
        if (unlocksActions.Length > 0)
        {
            GameManager.gameManager.actionManager.AddActions(ref unlocksActions);
        }
        if (unlocksEvents.Length > 0)
        {
            GameManager.gameManager.actionManager.AddEvents(ref unlocksEvents);
        }

        // Unique actions leave the roll pool here and join the chosen list that CheckForAction
        // reads.
        if (actionType == ActionType.Unique)
        {
            GameManager.gameManager.actionManager.UniqueAction(gameObject);
        } 
        else if (actionType == ActionType.Ending)
        {
            // An Ending action needs an EndingScript on the same object, or this call throws.
            GetComponent<EndingScript>().Ending();
        }

        if (visualCue != null)
        {
            GameManager.gameManager.planetObject.GetComponent<Planet>().PlaceCosmetic(visualCue, visualType, randomVisualHue);
        }
        if (soundCue != null)
        {
            AudioManager.audioManager.PlaySFX(soundCue);
        }
        
        GameManager.gameManager.ChangeStats(wealthChange, happinessChange);
        
        GameManager.gameManager.canvasManager.AddMessage(textOnChoice);

    }
}
