/*
 * Eligible once the round number reaches necessaryRound; for example, round 3 qualifies when
 * necessaryRound is 3.
 */
using UnityEngine;

[System.Serializable]
public class RoundUnlockingAction : PlanetActionBase, IPlanetAction
{
    [Header("Necessary")]
    public int necessaryRound;
    
    public new bool CheckRequirments()
    {
        if (GameManager.gameManager.roundNumber >= necessaryRound)
        {
            return true;
        }

        return false;
    }
}
