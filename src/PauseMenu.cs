/*
 * Handles the pause panel: resuming, dialogs, restarting, returning to the title scene and
 * quitting. Resuming and each scene load set Time.timeScale back to 1, since the time scale is
 * global and carries over a scene change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    private AudioSource _audioSource;
    private GameObject _activeDialog;

    private void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        // The Pause button resumes, closing the last opened dialog first; that dialog may already
        // be closed, and SetActive(false) does no harm then.
        if (Input.GetButtonDown("Pause"))
        {
            if (_activeDialog != null)
            {
                _activeDialog.SetActive(false);
            }

            ResumeGame();
        }
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        AudioManager.audioManager.PlaySFX(AudioManager.audioManager.closeSound);
        // Deactivating the panel also stops this Update until the panel is shown again.
        gameObject.SetActive(false);
        GameManager.gameManager.isPaused = false;
    }

    public void OpenDialog(GameObject dialog)
    {
        _audioSource.PlayOneShot(AudioManager.audioManager.buttonSound);
        _activeDialog = dialog;
        dialog.SetActive(true);
    }

    public void CloseDialog(GameObject dialog)
    {
        _audioSource.PlayOneShot(AudioManager.audioManager.closeSound);
        dialog.SetActive(false);
    }

    public void RestartGame()
    {
        Time.timeScale = 1;
        SceneManager.LoadSceneAsync(1);
    }

    public void ReturnToTittle()
    {
        Time.timeScale = 1;
        SceneManager.LoadSceneAsync(0);
    }

    public void QuitGame()
    {
        _audioSource.PlayOneShot(AudioManager.audioManager.buttonSound);
        Application.Quit();
    }
}
