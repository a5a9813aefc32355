/// <summary>
/// IPlanetAction.WhatActionType returns one of these three values.
/// </summary>
public enum ActionType {
    Repeatable,
    Unique,
    Ending,
}
