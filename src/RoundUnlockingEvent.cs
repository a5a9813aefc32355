/*
 * Eligible only after necessaryRound has passed: with necessaryRound 3, the event first qualifies
 * in round 4.
 */
using UnityEngine;

[System.Serializable]
public class RoundUnlockingEvent : PlanetEventBase, IPlanetEvent
{
    [Header("Required Round")]
    public int necessaryRound;

    public new bool CheckRequirments()
    {
        if (GameManager.gameManager.roundNumber > necessaryRound)
        {
            return true;
        }
        
        return false;
    }
}
