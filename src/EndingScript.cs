/*
 * Passes its inspector-set ending text to the game manager's SetEnding.
 */
using UnityEngine;

public class EndingScript : MonoBehaviour
{
    [Header("Ending Text")]
    [TextArea] public string endingText;

    public void Ending()
    {
        GameManager.gameManager.SetEnding(endingText);
    }
}
