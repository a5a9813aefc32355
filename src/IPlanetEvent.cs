/*
 * Contract for an event: requirement check, description, uniqueness flag and pick callback.
 */
using UnityEngine;
using UnityEngine.UI;

public interface IPlanetEvent {
    bool CheckRequirments();
    string GetDescription();
    bool IsUnique();
    void OnPicked();
}
