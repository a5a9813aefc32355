/*
 * Offered only when wealth is at least necessaryWealth, or at most necessaryWealth when
 * needLessThan is set; the threshold itself always qualifies.
 */
using UnityEngine;

[System.Serializable]
public class WealthAction : PlanetActionBase, IPlanetAction
{
    [Header("Necessary")]
    public bool needLessThan;
    public int necessaryWealth;

    public new bool CheckRequirments()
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

        return false;
    }
}
