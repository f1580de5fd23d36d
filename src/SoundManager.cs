/*
 * Holds the inspector-assigned clip references and plays them through SoundEventManager. Music and
 * sounds play only when both the stored preference and the matching local flag are on. Three flags
 * record whether the game music, menu music or ambiance loop was last started or stopped here.
 * PlayMusic uses the game and menu flags to avoid starting those loops twice. The instance is
 * reached through a lazily found static.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    
    #region Sons
    #region Musiques
    [Header("Musiques")]
    public RefAudioClip musicGame;
    public RefAudioClip musicMenus;
    #endregion
    
    #region Jingles
    [Header("Jingles")]
    public RefAudioClip jingleVictory;
    public RefAudioClip jingleGameOver;
    public RefAudioClip jingleNewItem;
    public RefAudioClip jingleNewRank;
    #endregion
    
    #region Sons Menus
    [Header("Sons Menus")]
    public RefAudioClip menuButton;
    public RefAudioClip menuPush;
    public RefAudioClip menuFront;
    public RefAudioClip menuBack;
    public RefAudioClip menuIn;
    public RefAudioClip menuOut;
    public RefAudioClip menuCash;
    #endregion

    #region Sons Ingame
    [Header("Sons Ingame")]
    public RefAudioClip gameAmbiance;
    
    public RefAudioClip orderGood;
    public RefAudioClip orderWrong;
    public RefAudioClip orderIn;
    public RefAudioClip orderOut;
    public RefAudioClip orderTip;
    
    public RefAudioClip showCase;
    public RefAudioClip goToTrash;
    public RefAudioClip wrongItem;
    public RefAudioClip timerEnd;
    
    public RefAudioClip[] dropItems;
    public RefAudioClip[] starSounds;
    public RefAudioClip[] timerSounds;
    #endregion

    #region Sons Shop
    [Header("Sons Shop")]
    public RefAudioClip shopBuy;
    public RefAudioClip shopUpgrade;
    #endregion
    #endregion

    #region Configs Sonores
	/// <summary>
	/// Local switches checked together with PrefManager's preferences; turning either one off mutes
	/// that channel.
	/// </summary>
	[Header("Configs Sonores")]
	public bool musicEnabled = true;
	public bool soundEnabled = true;
    #endregion

    #region Objets Divers
    /// <summary>
    /// Found with FindObjectOfType the first time it is read before any Awake has set it.
    /// </summary>
    private static SoundManager _instance = null;
    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
            }
            return _instance;
        }
    }
    #endregion

    #region Méthodes

    private void Awake() {
        // Only the first instance to wake, or one found earlier by the getter, keeps the static
        // slot.
        if (_instance == null)
        {
            _instance = this;
        }
    }
    
    #region Fonctions d'usage
    public bool gameMusicIsPlaying {
        get; private set;
    }
    
    public bool menuMusicIsPlaying {
        get; private set;
    }
    
    public bool ambianceIsPlaying {
        get; private set;
    }
    
    public void PlayMusic(RefAudioClip music, float delay = 0) {
        if (!PrefManager.musicEnabled || !musicEnabled) {
            return;
        }
        
        // Game and menu music are not restarted while their flag is set. Ambiance has no such
        // check, so each call starts it again.
        if (music.Equals(musicGame) && gameMusicIsPlaying) {
            return;
        }
        
        if (music.Equals(musicMenus) && menuMusicIsPlaying) {
            return;
        }
        
        SoundEventManager.I.PlayLoop(music, delay, 0);
        
        // Sert à éviter que le son ne se joue plusieurs fois en même temps dans
        // la frame de lancement ou de reveil
        if (music.Equals(musicGame)) {
            gameMusicIsPlaying = true;
        }
        if (music.Equals(musicMenus)) {
            menuMusicIsPlaying = true;
        }
        if (music.Equals(gameAmbiance)) {
            ambianceIsPlaying = true;
        }
    }
    
    /// <summary>
    /// Not gated by the preferences, so music can still be stopped after it has been switched off.
    /// The flags are cleared even if the clip was not playing.
    /// </summary>
    public void StopMusic(RefAudioClip music, float fadeOutTime = 0) {
        // Arrêt immediate
        if (fadeOutTime <= 0) {
            SoundEventManager.I.StopLoopNow(music);
        // Baisse du volume progresssive
        } else {
            // The fade time is turned into a volume from the clip's length. A 1 second fade on a 4
            // second clip gives 0.75, and a fade as long as the clip or longer gives 0.
            float musicLength = SoundEventManager.I.findcfg(music).length;
            float vol = 1 - Mathf.Clamp01(fadeOutTime / musicLength);
            SoundEventManager.I.StopLoop(music, vol);
        }
        
        if (music.Equals(musicGame)) {
            gameMusicIsPlaying = false;
        }
        if (music.Equals(musicMenus)) {
            menuMusicIsPlaying = false;
        }
        if (music.Equals(gameAmbiance)) {
            ambianceIsPlaying = false;
        }
    }
    
    
    public void PlaySound(RefAudioClip sound, float delay = 0) {
        if (!PrefManager.soundEnabled || !soundEnabled) {
            return;
        }
        
        SoundEventManager.I.Play(sound, delay);
    }
    
    public void PlaySound(RefAudioClip refaudio, System.Action onFinish, float delay = 0) {
        // When sound is off nothing plays, but onFinish still runs.
        if (!PrefManager.soundEnabled || !soundEnabled) {
            // The callback runs before the method returns.
            onFinish();
            return;
        }
        
        SoundEventManager.I.Play(refaudio, onFinish, delay);
    }
    
    /// <summary>
    /// Stops the clip at once as a loop, with no preference check.
    /// </summary>
    public void StopSound(RefAudioClip sound) {
        SoundEventManager.I.StopLoopNow(sound);
    }
    #endregion
    #endregion
}
