/*
 * Offered only when both required actions are in the action manager's list of chosen unique
 * actions. That list is filled by UniqueAction, so a required action that is not unique does not
 * count.
 */
using UnityEngine;

[System.Serializable]
public class MultipleRequirmentAction : PlanetActionBase, IPlanetAction
{
    [Header("Required Actions")]
    public GameObject requiredAction1;
    public GameObject requiredAction2;

    public new bool CheckRequirments()
    {
        if (GameManager.gameManager.actionManager.CheckForAction(requiredAction1) &&
            GameManager.gameManager.actionManager.CheckForAction(requiredAction2))
            
        {
            return true;
        }
        
        return false;
    }
}
