using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns the action and event pools, rolls each round's event and choices, and records which unique
/// entries have been used.
/// </summary>
public class ActionManager : MonoBehaviour
{
    [Header("Action Table")]
    public PoolTable rollableActions;
    public PoolTable possibleEvents;
    [ReadOnly] public List<GameObject> chosenUniqueActions;
    [ReadOnly] public List<GameObject> chosenUniqueEvents;

    [Header("Canvas Elements")]
    public GameObject choicePrefab;
    public GameObject choiceParent;
    public List<GameObject> choiceButtons;

    private List<IPlanetAction> presented;
    private int numberOfChoices = 3;
    private Animator _choiceAnimator;

    // Start is called before the first frame update
    private void Start()
    {
        // The pool assets are cloned so that adding and removing entries during a run never
        // changes the shared assets.
        rollableActions = Instantiate(rollableActions);
        possibleEvents = Instantiate(possibleEvents);
        _choiceAnimator = choiceParent.GetComponent<Animator>();
    }

    // Events are rolled every round at the start of the game
    public void RollNewEvent()
    {
        bool isValid = false;

        // This will keep rolling until a valid event is found
        while (!isValid)
        {
            var tempVariable = Pool.Fetch(possibleEvents);
            // Every pool entry must carry an IPlanetEvent component; a null result is not checked
            // here.
            var tempObject = tempVariable.GetComponent<IPlanetEvent>();

            if (tempObject.CheckRequirments())
            {
                isValid = true;
                tempObject.OnPicked();
            }
        }
    }
    
    // Actions are rolled after the player absorbs the event
    public void RollNewActions()
    {
        presented = new List<IPlanetAction>();
        int numberOfPicks = 0;

        _choiceAnimator.SetTrigger("PresentChoices");
        
        // Once every entry has been drawn, every qualifying action has been offered, so fewer
        // qualifying actions than buttons end the draws too.
        var undrawnEntries = new HashSet<GameObject>(rollableActions.poolVariables.Select(v => v.variable));
        while (numberOfPicks < numberOfChoices && undrawnEntries.Count > 0)
        {
            var tempVariable = Pool.Fetch(rollableActions);
            undrawnEntries.Remove(tempVariable);
            var tempObject = tempVariable.GetComponent<IPlanetAction>();

            if (tempObject != null && tempObject.CheckRequirments() && !presented.Contains(tempObject))
            {
                // Once the player has chosen to continue, Ending actions are skipped on every
                // draw.
                if (GameManager.gameManager.decidedContinue && tempObject.WhatActionType() == ActionType.Ending)
                {
                    continue;
                }

                presented.Add(tempObject);
                string tempDescChange = tempObject.GetDescription();
                // The button index follows numberOfPicks, so choiceButtons must hold at least
                // numberOfChoices entries.
                ChoiceButton tempChangeObject =
                    choiceButtons[numberOfPicks].GetComponent<ChoiceButton>();
                
                tempChangeObject.GetComponentInChildren<Text>().text = tempDescChange;
                // Bind the button to a new choice
                tempChangeObject.AssociateAction(tempObject);
                numberOfPicks++;
            }
        }

        // Buttons left without an action this round are hidden, so no stale choice stays on them.
        for (int i = 0; i < choiceButtons.Count; i++)
        {
            choiceButtons[i].SetActive(i < numberOfPicks);
        }

        GameManager.gameManager.status = GameStatus.Choice;
        GameManager.gameManager.canvasManager.RandomWaitingMessage();
    }

    //Actions are added when a past action or event unlock them
    public void AddActions(ref PoolVariable[] newActions)
    {
        foreach (PoolVariable a in newActions)
        {
            if (!rollableActions.Contains(a))
            {
                rollableActions.AddVariable(a);
            }
        }
    }

    // Same with events
    public void AddEvents(ref PoolVariable[] newEvents)
    {
        foreach (PoolVariable a in newEvents)
        {
            if (!possibleEvents.Contains(a))
            {
                possibleEvents.AddVariable(a);
            }
        }
    }

    // When the player confirms a choice, all of its results and effects are aplied
    public void ActionPicked(IPlanetAction actionPicked)
    {
        _choiceAnimator.SetTrigger("HideChoices");
        actionPicked.OnChoice();
        GameManager.gameManager.status = GameStatus.Aftermatch;
    }

    /// <summary>
    /// Checks if an action already happened
    /// </summary>
    /// <param name="actionObject">The gameobject of the action being checked</param>
    public bool CheckForAction(GameObject actionObject)
    {
        if (chosenUniqueActions.Contains(actionObject))
        {
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Checks if an event already happened
    /// </summary>
    /// <param name="eventObject">The gameobject of the event being checked</param>
    public bool CheckForEvent(GameObject eventObject)
    {
        if (chosenUniqueEvents.Contains(eventObject))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Since actions can only appear once, removes a given action from the possibilities
    /// </summary>
    /// <param name="uniqueAction">The action that can only happen once</param>
    public void UniqueAction(GameObject uniqueAction)
    {
        rollableActions.RemoveVariable(uniqueAction);
        chosenUniqueActions.Add(uniqueAction);
    }
    
    /// <summary>
    /// Since events can only appear once, removes a given event from the possibilities
    /// </summary>
    /// <param name="uniqueEvent">The event that can only happen once</param>
    public void UniqueEvent(GameObject uniqueEvent)
    {
        possibleEvents.RemoveVariable(uniqueEvent);
        chosenUniqueEvents.Add(uniqueEvent);
    }

    /// <summary>
    /// This adds a fourth option for the player to choose
    /// </summary>
    public IEnumerator OneMoreChoice()
    {
        // The delay lets the hide animation play before a new button is added to the parent.
        yield return new WaitForSeconds(0.65f);
        
        // Caps the menu at four choices; later calls still wait but add nothing.
        if (numberOfChoices < 4)
        {
            numberOfChoices++;
            var tempPrefab = Instantiate(choicePrefab,
                choiceParent.GetComponent<RectTransform>());
            choiceButtons.Add(tempPrefab);
        }
      
    }
}
