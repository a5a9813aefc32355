/*
 * Keeps one audio object for the game, with the music source on this object and the effects source
 * on its first child. Mute choices for music and effects are read from PlayerPrefs in Start and
 * toggled by the two button handlers. Every change goes through one private path that sets the
 * mixer volume, saves the flag and swaps the button sprites, so the icon matches the stored state.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Static handle that other scripts read; the first instance to wake keeps it, and later copies
    /// destroy their own game object.
    /// </summary>
    public static AudioManager audioManager;

    [Header("Audio Mixer")] 
    public AudioMixer audioMixer;

    [Header("Canvas Items")] 
    public Button musicMute;
    /// <summary>
    /// Needs at least four sprites: index 0 and 1 are the unmuted icon and its highlight/press
    /// look, 2 and 3 are the muted ones. The same layout holds for soundSprites.
    /// </summary>
    public Sprite[] musicSprites;
    public Button soundMute;
    public Sprite[] soundSprites;
    
    [Header("Common Sounds")]
    public AudioClip buttonSound;
    public AudioClip closeSound;
    
    private AudioSource _musicSource;
    private AudioSource _sfxSource;

    private bool _isAudioMuted;
    private bool _isSoundMuted;

    private void Awake()
    {
        if (audioManager == null)
        {
            audioManager = this;
        }
        else
        {
            Destroy(gameObject);
        }
        
        _musicSource = GetComponent<AudioSource>();
        // The effects source must sit on the first child, since GetChild(0) throws when there is
        // no child.
        _sfxSource = transform.GetChild(0).GetComponent<AudioSource>();
    }

    private void Start()
    {
        // GetInt returns 0 for a missing key, so a first launch starts with both channels audible.
        if (PlayerPrefs.GetInt("MusicMute") == 1)
        {
            _isAudioMuted = true;
        }

        if (PlayerPrefs.GetInt("SoundMute") == 1)
        {
            _isSoundMuted = true;
        }

        // Applied even when nothing is muted, so the mixer, the saved flags and the button sprites
        // all start out in agreement.
        MuteAudio(ref _isAudioMuted);
        MuteSFX(ref _isSoundMuted);
    }

    public void PlayMusic()
    {
        if (_musicSource.isPlaying == false)
        {
            _musicSource.Play();
        }
    }

    public void PlaySFX(AudioClip sfx)
    {
        _sfxSource.PlayOneShot(sfx);
    }

    public void ChangeMusic()
    {
        _sfxSource.PlayOneShot(buttonSound);
        _isAudioMuted = !_isAudioMuted;
        MuteAudio(ref _isAudioMuted);
    }
    
    public void ChangeSFX()
    {
        _sfxSource.PlayOneShot(buttonSound);
        _isSoundMuted = !_isSoundMuted;
        MuteSFX(ref _isSoundMuted);
    }

    private void MuteAudio(ref bool mute)
    {
        if (mute)
        {
            // -80 dB is the lowest level a mixer group accepts and silences it, while 0 dB plays
            // at unchanged volume; the mixer must expose a parameter with this name.
            audioMixer.SetFloat("MusicVolume", -80);
            PlayerPrefs.SetInt("MusicMute", 1);
        }
        else
        {
            audioMixer.SetFloat("MusicVolume", 0);
            PlayerPrefs.SetInt("MusicMute", 0);
        }
        
        ChangeMusicSprites(ref mute);
    }

    private void ChangeMusicSprites(ref bool mute)
    {
        if (mute)
        {
            // A fresh SpriteState leaves the other state sprites unset; only highlight and press
            // are filled, both with the same sprite.
            SpriteState tempState = new SpriteState();
            
            musicMute.image.sprite = musicSprites[2];
            tempState.highlightedSprite = musicSprites[3];
            tempState.pressedSprite = musicSprites[3];
            musicMute.spriteState = tempState;
        }
        else
        {
            SpriteState tempState = new SpriteState();
            
            musicMute.image.sprite = musicSprites[0];
            tempState.highlightedSprite = musicSprites[1];
            tempState.pressedSprite = musicSprites[1];
            musicMute.spriteState = tempState;
        }
    }

    private void MuteSFX(ref bool mute)
    {
        if (mute)
        {
            audioMixer.SetFloat("SoundVolume", -80);
            PlayerPrefs.SetInt("SoundMute", 1);
        }
        else
        {
            audioMixer.SetFloat("SoundVolume", 0);
            PlayerPrefs.SetInt("SoundMute", 0);
        }
        
        ChangeSFXSprites(ref mute);
    }


    private void ChangeSFXSprites(ref bool mute)
    {
        if (mute)
        {
            SpriteState tempState = new SpriteState();
            
            soundMute.image.sprite = soundSprites[2];
            tempState.highlightedSprite = soundSprites[3];
            tempState.pressedSprite = soundSprites[3];
            soundMute.spriteState = tempState;
        }
        else
        {
            SpriteState tempState = new SpriteState();
            
            soundMute.image.sprite = soundSprites[0];
            tempState.highlightedSprite = soundSprites[1];
            tempState.pressedSprite = soundSprites[1];
            soundMute.spriteState = tempState;
        }
    }
}
