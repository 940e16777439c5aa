/*
 * Serializable sound row whose clip is loaded lazily from Resources.
 */
using UnityEngine;

/// <summary>
/// 音效数据
/// </summary>
[System.Serializable]
public class SoundData
{
    public int Id;
    public string name;
    public string sum;
    private AudioClip audioClip;
    public AudioClip AudioClip
    {
        get
        {
            if (audioClip == null)
            {
                // The clip loads on first read from "Sound/" plus name. A failed load leaves it
                // null, so the next read tries again.
                audioClip = Resources.Load<AudioClip>(string.Format("Sound/{0}", name));
            }
            return audioClip;
        }
    }
}
