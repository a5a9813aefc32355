/*
 * Holds the action that the action manager binds when it rolls choices; a click plays a sound,
 * hands that action back to the manager and calls the canvas manager's PopText.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoiceButton : MonoBehaviour
{
    [Header("Choice Sound")]
    public AudioClip choiceSound;

    private IPlanetAction _planetAction;
   
    public void AssociateAction(IPlanetAction action)
    {
        _planetAction = action;
    }
    
    public void PickedChoice()
    {
        AudioManager.audioManager.PlaySFX(choiceSound);
        GameManager.gameManager.actionManager.ActionPicked(_planetAction);
        GameManager.gameManager.canvasManager.PopText();
    }
   
}
