/*
 * Contract for an action: requirement check, description, choice callback and ActionType.
 */
using UnityEngine;

public interface IPlanetAction {
    bool CheckRequirments();

    string GetDescription();

    void OnChoice();

    ActionType WhatActionType();
}
