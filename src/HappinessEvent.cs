/*
 * Rolled only when happiness is at or above necessaryHappiness, or at or below it when
 * needLessThan is set, with the threshold itself counting.
 */
using UnityEngine;

[System.Serializable]
public class HappinessEvent : PlanetEventBase, IPlanetEvent
{
    [Header("Necessary Happiness")]
    public bool needLessThan;
    public int necessaryHappiness;

    /// <summary>
    /// Example: with needLessThan set and necessaryHappiness 2, happiness 3 fails and 2 passes.
    /// </summary>
    public new bool CheckRequirments()
    {
        if (!needLessThan)
        {
            if (GameManager.gameManager.happiness >= necessaryHappiness)
            {
                return true;
            }
        }
        else
        {
            if (GameManager.gameManager.happiness <= necessaryHappiness)
            {
                return true;
            }
        }

        return false;
    }
}
