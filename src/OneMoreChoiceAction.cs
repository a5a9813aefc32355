/*
 * Runs the shared action effects, then starts the action manager's coroutine that adds a fourth
 * choice button.
 */
using System;
using UnityEngine;

[System.Serializable]
public class OneMoreChoiceAction : RoundUnlockingAction, IPlanetAction
{
    public new void OnChoice()
    {
        base.OnChoice();
        GameManager.gameManager.actionManager.StartCoroutine(GameManager.gameManager.actionManager.OneMoreChoice());
    }
}
