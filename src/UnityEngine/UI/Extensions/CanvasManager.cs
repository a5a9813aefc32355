/*
 * Runs a typewriter-style dialogue box, the stats labels and the menus for the game's main canvas.
 * Messages are queued in messageStack; ShowText starts a coroutine that types out the head message
 * letter by letter with a beep every third letter and pauses at punctuation. PopText and
 * SkipMessage set flags that the coroutine and CompleteMessage read to fast-forward or dismiss the
 * message. Shown messages move into a 15-entry history that the log menu prints. The menus pause
 * by setting Time.timeScale to 0, which also stalls the typing delays. NicerOutline draws an
 * outline by copying a graphic's vertices eight times at offsets around the original.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Random = UnityEngine.Random;

public class CanvasManager : MonoBehaviour
{
    [Header("Text Display")]
    [TextArea]
    public List<string> messageStack;
    public GameObject textDisplay;
    public AudioClip carretSound;
    [Space(5f)]
    [TextArea]
    public List<string> choosingMessages;
    
    [Header("Log")]
    public Text logText;
    
    [Header("Stats Display")]
    public Text roundDisplay;
    public Text wealthDisplay,
        happinessDisplay,
        displayStatName;
    
    [Header("Menus")]
    public GameObject mainCanvas;
    public GameObject logMenu;
    public GameObject pauseMenu;
    public GameObject endingCanvas;
    
    [Header("Text Status")]
    [ReadOnly]
    public bool isDisplaying;
    [ReadOnly]
    public bool isWaitingForInput;

    /// <summary>
    /// Set by SkipMessage or PopText while the coroutine types; the loop stops adding letters once
    /// it is true.
    /// </summary>
    private bool _forceSkip;
    private bool _jumpMessage;
    private Text _textBox;
    private Image _planetImage;
    private GameObject _nextIndicator;
    private AudioSource _carretAudio;
    private Animator _mainCanvasAnimator;
    private List<string> _pastMessageStack = new List<string>();

    private void Start()
    {
        // Start must run before ShowText, since these cached references are used by ClearTextBox
        // and DisplayText.
        _textBox = textDisplay.GetComponentInChildren<Text>();
        _carretAudio = textDisplay.GetComponentInChildren<AudioSource>();
        // Children are looked up by position: child 1 must hold the planet Image and child 2 the
        // next indicator, so reordering the hierarchy breaks these lookups.
        _nextIndicator = textDisplay.transform.GetChild(2).gameObject;
        _planetImage = textDisplay.transform.GetChild(1).gameObject.GetComponent<Image>();
        _mainCanvasAnimator = mainCanvas.GetComponent<Animator>();
    }

    #region Text Display

    public void ShowText()
    {
        if (!textDisplay.activeSelf) textDisplay.SetActive(true);
        // The coroutine reads messageStack[0], so at least one message must be queued first.
        StartCoroutine(DisplayText());
    }

    public void RandomWaitingMessage()
    {
        // The integer Random.Range excludes its upper bound, giving 0 to Count-1; with an empty
        // list it returns 0 and the indexing throws.
        var index = Random.Range(0, choosingMessages.Count);
        AddMessage(choosingMessages[index]);
    }

    /* Text Display */
    public void AddMessage(string message)
    {
        messageStack.Add(message);
    }

    public void AddMessage(string[] messages)
    {
        foreach (var item in messages)
        {
            messageStack.Add(item);
        }
    }

    /// <summary>
    /// Resets both skip flags, so a skip request made before a new message starts does not carry
    /// over into it.
    /// </summary>
    public void ClearTextBox()
    {
        _jumpMessage = false;
        _forceSkip = false;
        _nextIndicator.SetActive(false);
        _textBox.text = String.Empty;
    }

    public void SkipMessage()
    {
        _forceSkip = true;
    }

    /// <summary>
    /// Before the message has finished typing, this fast-forwards it and ends the display without
    /// waiting; once the message waits for input, it dismisses it and clears both status flags.
    /// </summary>
    public void PopText()
    {
        if (!isWaitingForInput)
        {
            _forceSkip = true;
            _jumpMessage = true;
        }
        else
        {
            _forceSkip = false;
            isDisplaying = false;
            isWaitingForInput = false;
        }
    }
    #endregion

    #region Stats Display

    public void UpdateStatusDisplay()
    {
        wealthDisplay.text = GameManager.gameManager.wealth.ToString();
        happinessDisplay.text = GameManager.gameManager.happiness.ToString();
    }
    public void UpdateAgeDisplay()
    {
        if (GameManager.gameManager.roundNumber < 1001)
        {
            // Each round counts as 100 years starting from zero: round 1 shows "0 A.B.", round 5
            // "400 A.B.", round 1000 "99900 A.B."; round 1001 and above show the fixed text.
            roundDisplay.text = (GameManager.gameManager.roundNumber * 100 - 100) + " A.B.";
        }
        else
        {
            roundDisplay.text = ">100K A.B.";
        }
    }

    private IEnumerator DisplayText()
    {
        isDisplaying = true;
        ClearTextBox();
        var message = messageStack[0];
        var display = String.Empty;
        var currentBeep = 0;
        // Once _forceSkip is set, every remaining letter is passed over without a yield, so the
        // loop ends within the same frame.
        foreach (var letter in message)
        {
            if (!_forceSkip)
            {
                if (!_forceSkip)
                {
                    display += letter;
                    _textBox.text = display;
                    currentBeep++;
                    // Beeps after the 3rd, 6th, 9th… letters appended.
                    if (currentBeep == 3)
                    {
                        _carretAudio.PlayOneShot(carretSound);
                        currentBeep = 0;
                    }
                }

                // The delay follows the letter just appended: "Hi." takes .02 + .02 + .25 = .29
                // seconds. WaitForSeconds uses scaled time, so typing stops while timeScale is 0.
                if (letter == '.' || letter == '!' || letter == '?')
                    yield return new WaitForSeconds(.25f);
                else if (letter == ',')
                    yield return new WaitForSeconds(.1f);
                else
                    yield return new WaitForSeconds(.02f);
            }
        }

        // A skip alone (SkipMessage) shows the whole message at once and clears the flag, so
        // CompleteMessage then waits for input. When PopText has set both flags, neither branch
        // runs and the partly typed text stays in place.
        if (_forceSkip && !_jumpMessage)
        {
            _textBox.text = message;
            _forceSkip = false;
        } 
        else if (!_forceSkip && _jumpMessage)
        {
            _textBox.text = String.Empty;
            _jumpMessage = false;
        }
        // The indicator is shown whichever way the typing ended.
        _nextIndicator.SetActive(true);
        CompleteMessage(message);
    }

    private void CompleteMessage(string message)
    {
        _pastMessageStack.Add(message);
        // Keeps only the 15 latest messages by dropping the oldest.
        if (_pastMessageStack.Count > 15)
        {
            _pastMessageStack.RemoveAt(0);
        }
        // Remove drops the first equal string, which is the head just shown, because AddMessage
        // only appends.
        messageStack.Remove(message);
        // Still true only after a PopText fast-forward: that ends the display at once. Otherwise
        // the message waits for a PopText to dismiss it.
        if (_forceSkip)
        {
            isDisplaying = false;
            isWaitingForInput = false;
        }
        else
        {
            isWaitingForInput = true;
        }
    }

    public void ChangePlanetSprite(ref Sprite spriteChange)
    {
        _planetImage.sprite = spriteChange;
    }

    #endregion

    #region Canvas Events
    public void OpenLogMenu()
    {
        AudioManager.audioManager.PlaySFX(AudioManager.audioManager.buttonSound);
        // With no history, logText keeps its previous contents.
        if (_pastMessageStack.Count > 0)
        {
            var last15messages = String.Empty;
            foreach (var text in _pastMessageStack)
            {
                // Each past message goes on its own line, oldest first, with "..." added after the
                // last.
                last15messages = last15messages + text + "\n";
            }
            last15messages += "...";
            logText.text = last15messages;
        }

        // Freezes scaled time, and with it the typing coroutine, until CloseLogMenu sets it back
        // to 1.
        Time.timeScale = 0;

        logMenu.SetActive(true);
        GameManager.gameManager.isPaused = true;
    }

    public void CloseLogMenu()
    {
        GameManager.gameManager.isPaused = false;
        AudioManager.audioManager.PlaySFX(AudioManager.audioManager.closeSound);
        Time.timeScale = 1;
        logMenu.SetActive(false);
    }

    public void OpenPauseMenu()
    {
        GameManager.gameManager.isPaused = true;
        AudioManager.audioManager.PlaySFX(AudioManager.audioManager.buttonSound);
        Time.timeScale = 0;
        pauseMenu.SetActive(true);
    }

    public void SetEndingAnimation(bool ending)
    {
        // Drives the "Ending" bool parameter on the main canvas Animator.
        _mainCanvasAnimator.SetBool("Ending", ending);
    }

    public void EndingCanvas(ref string endingText)
    {
        endingCanvas.SetActive(true);
        // The ending canvas must carry an EndingManager component for this call.
        endingCanvas.GetComponent<EndingManager>().PrintEnding(endingText);
    }


    public void DisplayStatName(string name)
    {
        displayStatName.text = name;
    }

    #endregion
}

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Mesh effect that draws an outline behind the graphic: ModifyMesh adds eight offset,
    /// recoloured copies of its vertices and leaves the originals on top.
    /// </summary>
    [AddComponentMenu("UI/Effects/Extensions/Nicer Outline")]
    public class NicerOutline : BaseMeshEffect
    {
        [SerializeField]
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        [SerializeField]
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        [SerializeField]
        private bool m_UseGraphicAlpha = true;

        public Color effectColor
        {
            get
            {
                return this.m_EffectColor;
            }
            set
            {
                this.m_EffectColor = value;
                // Marking the vertices dirty makes the graphic rebuild its mesh, so ModifyMesh
                // runs again with the new value.
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        public Vector2 effectDistance
        {
            get
            {
                return this.m_EffectDistance;
            }
            set
            {
                // Each component is clamped to [-600, 600]: (700, -900) becomes (600, -600). A
                // value that is unchanged after clamping returns without a rebuild.
                if (value.x > 600f)
                {
                    value.x = 600f;
                }
                if (value.x < -600f)
                {
                    value.x = -600f;
                }
                if (value.y > 600f)
                {
                    value.y = 600f;
                }
                if (value.y < -600f)
                {
                    value.y = -600f;
                }
                if (this.m_EffectDistance == value)
                {
                    return;
                }
                this.m_EffectDistance = value;
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        public bool useGraphicAlpha
        {
            get
            {
                return this.m_UseGraphicAlpha;
            }
            set
            {
                this.m_UseGraphicAlpha = value;
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            UIVertex vt;

            // Capacity is raised to twice the count up front, so the Add calls below do not
            // reallocate the list while looping.
            var neededCpacity = verts.Count * 2;
            if (verts.Capacity < neededCpacity)
                verts.Capacity = neededCpacity;

            for (var i = start; i < end; ++i)
            {
                vt = verts[i];
                // The unchanged vertex is appended to the end, and its original slot is
                // overwritten with the shifted, recoloured copy. The copies therefore come before
                // the originals in the triangle stream.
                verts.Add(vt);

                Vector3 v = vt.position;
                v.x += x;
                v.y += y;
                vt.position = v;
                var newColor = color;
                if (m_UseGraphicAlpha)
                    newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
                vt.color = newColor;
                verts[i] = vt;
            }
        }

        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            var neededCpacity = verts.Count * 2;
            if (verts.Capacity < neededCpacity) verts.Capacity = neededCpacity;
            ApplyShadowZeroAlloc(verts, color, start, end, x, y);
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
                return;

            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);

            // With best-fit text, the offset scales with the font size actually used: size 20 with
            // a maximum of 41 gives 20/40 = 0.5, so (1, -1) becomes (0.5, -0.5).
            var text = GetComponent<Text>();
            var best = 1f;
            if (text && text.resizeTextForBestFit)
                best = (float)text.cachedTextGenerator.fontSizeUsedForBestFit / (text.resizeTextMaxSize - 1);
            float x = effectDistance.x * best, y = effectDistance.y * best;
            // Each pass works on the range the previous pass appended, which holds the original
            // vertices. With N vertices, the 1st pass turns [0, N) into copies and appends the
            // originals at [N, 2N). After eight passes there are 9N vertices, with the originals
            // last so they are drawn over the four diagonal and four axis copies.
            int start = 0,
                end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, x, y);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, x, -y);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -x, y);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -x, -y);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, x, 0);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -x, 0);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0, y);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0, -y);

            // Replaces the graphic's mesh with the expanded triangle stream.
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }
}
