using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits on the title's fade object: once the fade has played, the game scene is loaded.
/// </summary>
public class FadeLoader : MonoBehaviour
{
    [Header("Fade")]
    public float fadeTime = 1f;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadSceneAsync(1);
    }
}
