/*
 * Drives the title screen: it starts music through the shared audio manager, switches between the
 * menu and the credits, opens and closes dialogs, quits, and opens fixed external web pages. Each
 * handler first plays the click or close sound on this object's own audio source.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [Header("External Components")]
    public GameObject fadeObject;
    public Animator logoAnimator;
    
    [Header("Menu Game Objects")]
    public GameObject creditsSection;
    public GameObject menuSection;
    public GameObject gameLogo;

    private AudioSource _audioSource;
    private GameObject _activeDialog;

    // Start is called before the first frame update
    private void Start()
    {
        // Needs an AudioSource on this object. AudioManager must already have run Awake, because
        // its static handle is read here and in every handler.
        _audioSource = GetComponent<AudioSource>();
        AudioManager.audioManager.PlayMusic();
    }
    
    public void StartGame()
    {
        _audioSource.PlayOneShot(AudioManager.audioManager.buttonSound);
        // Starting the game only activates the fade object; no scene is loaded in this method.
        fadeObject.SetActive(true);
    }

    public void TurnOnLogoAnimator()
    {
        logoAnimator.enabled = true;
    }

    #region Credits

    public void OpenCredits()
    {
        _audioSource.PlayOneShot(AudioManager.audioManager.buttonSound);
        // The logo and the menu are hidden together while the credits show, and CloseCredits
        // restores both.
        gameLogo.SetActive(false);
        creditsSection.SetActive(true);
        menuSection.SetActive(false);
    }

    public void CloseCredits()
    {
        _audioSource.PlayOneShot(AudioManager.audioManager.closeSound);
        gameLogo.SetActive(true);
        creditsSection.SetActive(false);
        menuSection.SetActive(true);
    }

    #endregion
    
    #region Volume
    
    public void OpenDialog(GameObject dialog)
    {
        _audioSource.PlayOneShot(AudioManager.audioManager.buttonSound);
        // The opened dialog is recorded, but CloseDialog closes whichever dialog it is given.
        _activeDialog = dialog;
        dialog.SetActive(true);
    }

    public void CloseDialog(GameObject dialog)
    {
        _audioSource.PlayOneShot(AudioManager.audioManager.closeSound);
        dialog.SetActive(false);
    }

    #endregion
    
    public void QuitGame()
    {
        _audioSource.PlayOneShot(AudioManager.audioManager.buttonSound);

        // Application.Quit does nothing in the Unity editor, and the click sound may not finish
        // before the application exits.
        Application.Quit();
    }
    
    #region Twitters
    
    public void OpenZalvonorTwitter()
    {
        _audioSource.PlayOneShot(AudioManager.audioManager.buttonSound);
        Application.OpenURL("https://social.example/creator-one");
    }

    public void OpenValladorTwitter()
    {
        _audioSource.PlayOneShot(AudioManager.audioManager.buttonSound);
        Application.OpenURL("https://social.example/creator-two");
    }

    public void OpenWelnedexTwitter()
    {
        _audioSource.PlayOneShot(AudioManager.audioManager.buttonSound);
        Application.OpenURL("https://social.example/creator-three");
    }

    public void OpenWAGTwitter()
    {
        _audioSource.PlayOneShot(AudioManager.audioManager.buttonSound);
        Application.OpenURL("https://social.example/studio-one");
    }
    #endregion
}
