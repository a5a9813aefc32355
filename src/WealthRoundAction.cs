/*
 * Adds a strict round gate in front of the inclusive wealth check: with necessaryRound 2, the
 * action can appear from round 3, and only when wealth meets its bound.
 */
using UnityEngine;

[System.Serializable]
public class WealthRoundAction : WealthAction, IPlanetAction
{
    public int necessaryRound;
    
    public new bool CheckRequirments()
    {
        if (GameManager.gameManager.roundNumber > necessaryRound)
        {
            if (!needLessThan)
            {
                if (GameManager.gameManager.wealth >= necessaryWealth)
                {
                    return true;
                }
            }
            else
            {
                if (GameManager.gameManager.wealth <= necessaryWealth)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
