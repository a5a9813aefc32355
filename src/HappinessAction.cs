/*
 * Offered only when happiness is at or above necessaryHappiness, or at or below it when
 * needLessThan is set, so both bounds include the threshold.
 */
using UnityEngine;

[System.Serializable]
public class HappinessAction : PlanetActionBase, IPlanetAction
{
    [Header("Necessary")]
    public bool needLessThan;
    public int necessaryHappiness;
    
    /// <summary>
    /// Example: with necessaryHappiness 5, a happiness of 5 qualifies in either mode.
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
