/*
 * Plays background music and sound effects through two AudioSources found under the scene's
 * GameRoot object. Start must run before any play or volume call: it binds both sources, fills two
 * name-to-clip dictionaries from the BgmClip and EffectClip resource folders and starts the
 * WaterBG track. One stored volume is applied to both sources, so muting can zero them and
 * recovery can restore the level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager
{
    private static AudioManager _instace;

    private AudioSource _bgAudioSource;
    private AudioSource _effectAudioSource;
    private Dictionary<string,AudioClip> _bgmDict = new Dictionary<string,AudioClip>();
    private Dictionary<string,AudioClip> _effectDict = new Dictionary<string,AudioClip>();

    private float _currentVolume = 1;

    /// <summary>
    /// Created lazily on first access; it is a plain class, so no source or clip is bound until
    /// Start is called.
    /// </summary>
    public static AudioManager Instace
    {
        get
        {
            if (_instace==null)
            {
                _instace = new AudioManager();               
            }

            return _instace;
        }
    }

    
    public void Start()
    {
        _bgAudioSource = GameObject.Find("GameRoot/BgmAudio").GetComponent<AudioSource>();
        _effectAudioSource = GameObject.Find("GameRoot/EffectAudio").GetComponent<AudioSource>();

        var tempArr = Resources.LoadAll<AudioClip>("MusicClip/BgmClip");
        
        foreach (var clip in tempArr)
        {
            // Clips are keyed by their asset name; two clips with the same name make
            // Dictionary.Add throw.
            _bgmDict.Add(clip.name,clip);
        }
        tempArr = Resources.LoadAll<AudioClip>("MusicClip/EffectClip");
        foreach (var clip in tempArr)
        {
            _effectDict.Add(clip.name,clip);
        }
        
        PlayBgAudio("WaterBG");

    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="name"></param>
    public void PlayBgAudio(string name)
    {
        // An unknown name throws KeyNotFoundException. Asking for the clip already assigned
        // returns early, so the track keeps playing without restarting.
        var tempClip = _bgmDict[name];
        if (_bgAudioSource.clip ==  tempClip)
        {
            return;
        }
        _bgAudioSource.clip = tempClip;
        _bgAudioSource.loop = true;
        _bgAudioSource.Play();
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayEffectAudio(string name)
    {
        var tempClip = _effectDict[name];
        // One effect source is shared, so starting an effect cuts off any effect still playing.
        _effectAudioSource.clip = tempClip;
        _effectAudioSource.Play();
    }

    public void PlayRandom()
    {
        // Range with ints excludes the upper bound, giving 1 or 2; int plus string concatenates,
        // so the clip name is "11" or "22".
        var ran = UnityEngine.Random.Range(1, 3);
        PlayEffectAudio(ran + ran.ToString());
    }

    /// <summary>
    /// 获得背景声音音效音量
    /// </summary>
    /// <returns></returns>
    public float GetVolume()
    {
        return _currentVolume;
    }

    /// <summary>
    /// 改变音量大小
    /// </summary>
    /// <param name="volume"></param>
    public void ChangeVlome(float volume)
    {
        // The value is kept so RecoverMusic can restore it after QuiteMusic zeroes both sources;
        // GetVolume keeps reporting it while muted.
        _currentVolume = volume;
        _bgAudioSource.volume = _effectAudioSource.volume = _currentVolume;
    }

    public void QuiteMusic()
    {
        _bgAudioSource.volume = _effectAudioSource.volume = 0;
    }

    public void RecoverMusic()
    {
        _bgAudioSource.volume = _effectAudioSource.volume = _currentVolume;
    }
}
