/*
 * Runs the shared action effects, then swaps the planet's sprite for the one set in
 * bishonenSprite.
 */
using UnityEngine;

[System.Serializable]
public class AnimeAction : PlanetActionBase, IPlanetAction
{
    [Header("Bishonen Sprite")]
    public Sprite bishonenSprite;

    public new void OnChoice()
    {
        base.OnChoice();
        GameManager.gameManager.canvasManager.ChangePlanetSprite(ref bishonenSprite);
    }
}
