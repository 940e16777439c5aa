/// <summary>
/// 声音播放系统.
/// </summary>
public static class SoundSystem
{
    /// <summary>
    /// 播放bgm.
    /// </summary>
    /// <param name="soundId"></param>
    public static void PlayBgm(int soundId)
    {
        // When the Open_Voice switch is off, nothing is played.
        if (!UserBagcomponent.Instan.Open_Voice)
        {
            return;
        }
        // The SoundComponent is looked up on Game.Scene on every call, so it must be attached
        // before any sound is requested.
        Game.Scene.GetComponent<SoundComponent>().PlayBgm(soundId);
    }
    /// <summary>
    /// 播放单次的声音.
    /// </summary>
    /// <param name="soundId">Sound identifier.</param>
    public static void PlaySound(int soundId)
    {
        if (!UserBagcomponent.Instan.Open_Voice)
        {
            return;
        }
        Game.Scene.GetComponent<SoundComponent>().PlaySound(soundId);
    }
    /// <summary>
    /// 播放节奏音效(无限轮播).
    /// </summary>
    /// <param name="soundId">Sound identifier.</param>
    public static void PlaySound_Loop(int soundId, float volume = 1)
    {
        if (!UserBagcomponent.Instan.Open_Voice)
        {
            return;
        }
        Game.Scene.GetComponent<SoundComponent>().PlaySound_Loop(soundId, volume);
    }
    /// <summary>
    /// 播放食材特效节奏音效(无限轮播)
    /// </summary>
    /// <param name="soundId"></param>
    public static void PlaySound_Reish(int soundId, float volume = 1)
    {
        if (!UserBagcomponent.Instan.Open_Voice)
        {
            return;
        }
        Game.Scene.GetComponent<SoundComponent>().PlayeSound_Relish(soundId, volume);
    }
    /// <summary>
    /// 停止播放该食材特效声音.
    /// </summary>
    public static void StopSoundPlay_Relish()
    {
        // Stopping is not gated by Open_Voice, so it works even while sound is switched off.
        Game.Scene.GetComponent<SoundComponent>().StopSoundPlayer_Relish();
    }

    /// <summary>
    /// 暂停播放节奏.
    /// </summary>
    /// <param name="soundId">Sound identifier.</param>
    public static void PausePlaySound_Loop(int soundId)
    {
        // Pausing is not gated, unlike playing and continuing.
        Game.Scene.GetComponent<SoundComponent>().PausePlaySound_Loop(soundId);
    }
    /// <summary>
    /// 继续节奏音频.
    /// </summary>
    /// <param name="soundId">Sound identifier.</param>
    public static void ContinuePlaySound_Loop(int soundId)
    {
        if (!UserBagcomponent.Instan.Open_Voice)
        {
            return;
        }
        Game.Scene.GetComponent<SoundComponent>().ContinuePlaySound_Loop(soundId);
    }

    /// <summary>
    /// 停止播放节奏.
    /// </summary>
    public static void StopPlaySound_Loop()
    {
        // Stopping the loop is not gated either, so a running loop can be stopped at any time.
        Game.Scene.GetComponent<SoundComponent>().StopPlaySound_Loop();
    }
    /// <summary>
    /// 设置bgm的音量大小
    /// </summary>
    /// <param name="value">Value.</param>
    public static void ChangeVolume_Bgm(float value)
    {
        // Volume changes are dropped while Open_Voice is off.
        if (!UserBagcomponent.Instan.Open_Voice)
        {
            return;
        }
        Game.Scene.GetComponent<SoundComponent>().ChangeVolume_BGM(value);
    }
    /// <summary>
    /// 设置声音音量大小.
    /// </summary>
    /// <param name="value">Value.</param>
    public static void ChangeVolume_SoundPlayer(float value)
    {
        if (!UserBagcomponent.Instan.Open_Voice)
        {
            return;
        }
        Game.Scene.GetComponent<SoundComponent>().ChangeVolume_SoundPlayer(value);
    }
    /// <summary>
    /// 打开声音.
    /// </summary>
    public static void Voice_Open()
    {
        // Calls the component directly, skipping the Open_Voice check, and sets bgm and all sound
        // sources to full volume 1.
        Game.Scene.GetComponent<SoundComponent>().ChangeVolume_BGM(1);
        Game.Scene.GetComponent<SoundComponent>().ChangeVolume_SoundPlayer(1);
    }
    /// <summary>
    /// 静音.
    /// </summary>
    public static void Voice_Close()
    {
        // Goes through the gated wrappers, so the volumes drop to 0 only while Open_Voice is still
        // true. Call this before switching the flag off.
        ChangeVolume_Bgm(0);
        ChangeVolume_SoundPlayer(0);
    }
}
