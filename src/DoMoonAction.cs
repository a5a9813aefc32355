/*
 * Runs the shared action effects, then activates the planet's moon at the index given by
 * moonNumber.
 */
using UnityEngine;

[System.Serializable]
public class DoMoonAction : PlanetActionBase, IPlanetAction
{
    [Header("Moon")]
    public int moonNumber;
    
    public new void OnChoice()
    {
        base.OnChoice();
        GameManager.gameManager.planetObject.GetComponent<Planet>().SetMoonActive(moonNumber);
    }
}
