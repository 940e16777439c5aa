/*
 * Owns the scene's audio sources and plays clips looked up by id from ReadExcelHelper. One source
 * plays looping background music, five share one-shot sounds, and two more carry a rhythm loop and
 * an ingredient effect sound. Awake must run first to find the sources under the object tagged
 * SoundPlayer. Each play method then swaps the clip on its source and starts it.
 */
using UnityEngine;

/// <summary>
/// 音效组件.
/// </summary>
public class SoundComponent
    : MonoBehaviour
{
    #region private 
    Transform trans_Player;
    //bgm播放器
    private AudioSource bgmPlayer;
    //食材剪切节奏音效播放器.
    private AudioSource[] soundPlayers = new AudioSource[5];
    //菜品特效节奏音效播放器(无限loop)
    private AudioSource soundLoopPlayer;
    /// <summary>
    /// 食材特效节奏音效播放器(无限loop)
    /// </summary>
    private AudioSource soundRelishPlayer;
    /// <summary>
    /// 当前可使用的音效播放器.
    /// </summary>
    private AudioSource currentAudioSource;

    SoundData soundData;
    SoundData soundData_loop;
    SoundData soundData_Relish;
    SoundData soundData_Bgm;

    #endregion
    #region Unity Function

    public void Awake()
    {
        // Needs an object tagged SoundPlayer with children BGMSound, Sound_Loop, Sound_Relish and
        // Sound1 to Sound5, each with an AudioSource.
        trans_Player = GameObject.FindWithTag("SoundPlayer").transform;
        bgmPlayer = trans_Player.Find("BGMSound").GetComponent<AudioSource>();
        soundLoopPlayer = trans_Player.Find("Sound_Loop").GetComponent<AudioSource>();
        soundRelishPlayer = trans_Player.Find("Sound_Relish").GetComponent<AudioSource>();
        for (int i = 0; i < soundPlayers.Length; i++)
        {
            soundPlayers[i] = trans_Player.Find(string.Format("Sound{0}", i + 1)).GetComponent<AudioSource>();
        }
    }
    #endregion

    #region Custom Function
    /// <summary>
    /// 播放bgm.
    /// </summary>
    /// <param name="soundId"></param>
    public void PlayBgm(int soundId)
    {
        soundData_Bgm = ReadExcelHelper.Instacne.GetSoundDataById(soundId);

        if (soundData_Bgm != null && soundData_Bgm.AudioClip != null)
        {
            // Requesting the clip already on the player does nothing, so the music does not
            // restart from the beginning.
            if (bgmPlayer.clip != soundData_Bgm.AudioClip)
            {
                bgmPlayer.clip = soundData_Bgm.AudioClip;
                bgmPlayer.loop = true;
                bgmPlayer.Play();
            }
        }
        else
        {
            // An unknown id, or a row without a clip, only logs; the current music keeps playing.
            Log.LogErr(string.Format("不包含指定的bgm资源  {0}", soundId));
        }

    }

    /// <summary>
    /// 播放声音.
    /// </summary>
    /// <param name="soundId">Sound identifier.</param>
    public void PlaySound(int soundId)
    {
        currentAudioSource = null;
        // Picks the first of the five sources that is idle. If all five are busy the sound is
        // skipped, so at most five one-shots overlap.
        for (int i = 0; i < soundPlayers.Length; i++)
        {
            if (!soundPlayers[i].isPlaying)
            {
                currentAudioSource = soundPlayers[i];
                break;
            }
        }

        soundData = ReadExcelHelper.Instacne.GetSoundDataById(soundId);
        if (currentAudioSource != null)
        {
            // loop is forced off because these sources only play one-shots.
            currentAudioSource.clip = soundData.AudioClip;
            currentAudioSource.loop = false;
            currentAudioSource.Play();
        }
    }

    /// <summary>
    /// 播放loop音乐.
    /// </summary>
    /// <param name="soundId">Sound identifier.</param>
    public void PlaySound_Loop(int soundId, float volume)
    {
        soundData_loop = ReadExcelHelper.Instacne.GetSoundDataById(soundId);
        // Replaces whatever loop clip is playing. loop is not set here, so whether the clip
        // repeats depends on the source's own setting.
        soundLoopPlayer.clip = soundData_loop.AudioClip;
        // This volume overrides the level set by ChangeVolume_SoundPlayer until the next change.
        soundLoopPlayer.volume = volume;
        soundLoopPlayer.Play();
    }
    public void PlayeSound_Relish(int soundId, float volume)
    {
        soundData_Relish = ReadExcelHelper.Instacne.GetSoundDataById(soundId);
        soundRelishPlayer.clip = soundData_Relish.AudioClip;
        soundRelishPlayer.volume = volume;
        soundRelishPlayer.Play();
    }
    public void StopSoundPlayer_Relish()
    {
        soundRelishPlayer.Stop();
    }
    /// <summary>
    /// 停止播放.
    /// </summary>
    /// <param name="soundId">Sound identifier.</param>
    public void PausePlaySound_Loop(int soundId)
    {
        soundData_loop = ReadExcelHelper.Instacne.GetSoundDataById(soundId);
        if (soundData_loop == null || soundData_loop.AudioClip == null)
        {
            Log.LogErr(string.Format("没有找到指定的声音资源： {0}", soundId));
            return;
        }

        // Pauses only when the loop player holds the clip for this id, so a pause for another id
        // leaves the current loop alone.
        if (soundLoopPlayer.clip != null && soundLoopPlayer.clip == soundData_loop.AudioClip)
        {
            if (soundLoopPlayer.isPlaying)
            {
                soundLoopPlayer.Pause();
            }
        }
    }
    public void ContinuePlaySound_Loop(int soundId)
    {
        soundData_loop = ReadExcelHelper.Instacne.GetSoundDataById(soundId);
        if (soundData_loop == null || soundData_loop.AudioClip == null)
        {
            Log.LogErr(string.Format("没有找到指定的声音资源： {0}", soundId));
            return;
        }

        // Resumes playback only when the loop player still holds this id's clip.
        if (soundLoopPlayer != null && soundLoopPlayer.clip == soundData_loop.AudioClip)
        {
            soundLoopPlayer.Play();
        }
    }
    public void StopPlaySound_Loop()
    {
        soundLoopPlayer.Stop();
    }

    /// <summary>
    /// 设置bgm音量.
    /// </summary>
    /// <param name="value">Value.</param>
    public void ChangeVolume_BGM(float value)
    {
        bgmPlayer.volume = value;
    }

    /// <summary>
    /// 设置声音音量.
    /// </summary>
    /// <param name="Value">Value.</param>
    public void ChangeVolume_SoundPlayer(float Value)
    {
        // One value sets all five one-shot sources and both loop sources; the bgm source has its
        // own setter.
        for (int i = 0; i < soundPlayers.Length; i++)
        {
            soundPlayers[i].volume = Value;
        }
        soundLoopPlayer.volume = Value;
        soundRelishPlayer.volume = Value;
    }
    #endregion
}
