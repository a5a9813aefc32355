/*
 * Adds a round gate in front of the happiness check: the round number must be strictly greater
 * than necessaryRound before the inclusive happiness bound is tested.
 */
using UnityEngine;

[System.Serializable]
public class HappinessRoundAction : HappinessAction, IPlanetAction
{
    public int necessaryRound;
    
    public new bool CheckRequirments()
    {
        // Example: with necessaryRound 3, the action first becomes eligible in round 4.
        if (GameManager.gameManager.roundNumber > necessaryRound)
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
        }

        return false;
    }
}
