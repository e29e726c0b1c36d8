using UnityEngine;

/// <summary>
/// Plays the game's music and sound effects on its two AudioSources, at the volumes the player
/// saved in the settings. Setting views announce a new volume through RaiseOnSoundChange and
/// RaiseOnMusicChange.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public delegate void OnVolumeChange(float value);
    public static event OnVolumeChange onSoundChange;
    public static event OnVolumeChange onMusicChange;

    public static SoundManager Instance;

    public AudioSource musicSource;
    public AudioSource soundSource;

    [Space(10)]
    public AudioClip mainMenuBgm;
    public AudioClip buttonTap;
    public AudioClip swishedIn;
    public AudioClip swishedOut;
    public AudioClip zoom;
    public AudioClip impact;
    public AudioClip pageTurn;
    public AudioClip toggle;
    public AudioClip winning;
    public AudioClip loosing;

    public static void RaiseOnSoundChange(float value)
    {
        if (onSoundChange != null)
        {
            onSoundChange(value);
        }
    }

    public static void RaiseOnMusicChange(float value)
    {
        if (onMusicChange != null)
        {
            onMusicChange(value);
        }
    }

    void Awake()
    {
        Instance = this;
        soundSource.volume = GameData.Instance.Sound;
        musicSource.volume = GameData.Instance.Music;
        onSoundChange += SoundManager_onSoundChange;
        onMusicChange += SoundManager_onMusicChange;
    }

    void OnDestroy()
    {
        onSoundChange -= SoundManager_onSoundChange;
        onMusicChange -= SoundManager_onMusicChange;
    }

    void SoundManager_onSoundChange(float value)
    {
        soundSource.volume = value;
    }

    void SoundManager_onMusicChange(float value)
    {
        musicSource.volume = value;
    }

    /// <summary>
    /// Starts the menu music unless it is already playing, so moving between menu screens does
    /// not restart it.
    /// </summary>
    public void PlayMainMenuBgmSound()
    {
        if (musicSource.clip == mainMenuBgm && musicSource.isPlaying)
        {
            return;
        }
        musicSource.clip = mainMenuBgm;
        musicSource.loop = true;
        musicSource.Play();
    }

    /// <summary>
    /// Stops the music that plays on during a match.
    /// </summary>
    public void StopInGameSound()
    {
        musicSource.Stop();
    }

    public void PlayButtonTapSound()
    {
        soundSource.PlayOneShot(buttonTap);
    }

    public void PlaySwishedInSound()
    {
        soundSource.PlayOneShot(swishedIn);
    }

    public void PlaySwishedOutSound()
    {
        soundSource.PlayOneShot(swishedOut);
    }

    public void PlayZoomSound(float volumeScale)
    {
        soundSource.PlayOneShot(zoom, volumeScale);
    }

    public void PlayImpactSound()
    {
        soundSource.PlayOneShot(impact);
    }

    public void PlayPageTurnSound()
    {
        soundSource.PlayOneShot(pageTurn);
    }

    public void PlayToggleSound()
    {
        soundSource.PlayOneShot(toggle);
    }

    public void PlayWinningSound()
    {
        soundSource.PlayOneShot(winning);
    }

    public void PlayLoosingSound()
    {
        soundSource.PlayOneShot(loosing);
    }
}
