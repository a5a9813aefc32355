/*
 * Takes a screenshot with the interface hidden and a watermark shown, then plays a camera sound
 * and flash before restoring the interface. The game stays flagged as paused for the two
 * half-second waits in between.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CameraScreenshot : MonoBehaviour
{
    [Header("Canvas Groups")]
    public CanvasGroup normalCanvas;
    public CanvasGroup endingCanvas;
    public CanvasGroup cursorCanvas;
    public CanvasGroup pauseButton;
    public Image oneHundredYears;
    
    [Header("Other Components")]
    public AudioClip cameraClip;
    public GameObject waterMark;
    public GameObject flashAnimation;
    public Text warningText;

    private WaitForSeconds waitForSeconds;

    private void Start()
    {
        waitForSeconds = new WaitForSeconds(0.5f);
    }

    public void TakeScreenshot()
    {
        StartCoroutine(ScreenshotRoutine());
    }


    public IEnumerator ScreenshotRoutine()
    {
        flashAnimation.SetActive(false);
        GameManager.gameManager.isPaused = true;
        waterMark.SetActive(true);
        oneHundredYears.enabled = false;
        cursorCanvas.alpha = 0;
        // Alpha 0 hides these canvas groups without disabling them, so setting alpha back to 1
        // restores them as they were.
        normalCanvas.alpha = 0;
        endingCanvas.alpha = 0;
        pauseButton.alpha = 0;
        // Hyphens in the time part keep the name valid as a file name.
        string screenshotName = "Screenshot " + System.DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss");
        screenshotName += ".png";
        warningText.text = "Screenshot was saved to the Gallery";
        // The image is taken at the end of the frame, after the hidden canvases and the watermark
        // have taken effect.
        Application.CaptureScreenshot(screenshotName, 0);
        yield return waitForSeconds;
        AudioManager.audioManager.PlaySFX(cameraClip);
        // Because the flash was deactivated at the start, reactivating it and playing from time 0
        // restarts the animation from its beginning.
        flashAnimation.SetActive(true);
        flashAnimation.GetComponent<Animator>().Play("Camera Flash", -1, 0.0f);
        yield return waitForSeconds;           
        
        GameManager.gameManager.isPaused = false;
        waterMark.SetActive(false);
        oneHundredYears.enabled = true;
        cursorCanvas.alpha = 1;
        normalCanvas.alpha = 1;
        endingCanvas.alpha = 1;
        pauseButton.alpha = 1;       
    }
}
