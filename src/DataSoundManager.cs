/*
 * Maps string sound keys to audio clips through six serialized lists and keeps a static registry
 * of instrument transforms. The registry is static, so every instance of this asset shares it and
 * it is not saved with the asset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "Sound Manager Data", menuName = "Core/Sound Manager Data", order = 1)]
public class DataSoundManager : ScriptableObject
{
    #region Must Add New Types
    public List<CustomSound2> m_Pick = new List<CustomSound2>();
    public List<CustomSound2> m_Drop = new List<CustomSound2>();
    public List<CustomSound2> m_Castle = new List<CustomSound2>();
    public List<CustomSound2> m_CastleF1 = new List<CustomSound2>();
    public List<CustomSound2> m_CastleF2 = new List<CustomSound2>();
    public List<CustomSound2> m_CastleF3 = new List<CustomSound2>();
    #endregion
    /// <summary>
    /// The lists are searched in order: pick, drop, castle, then the three floor lists. A key found
    /// in two lists returns the earlier list's clip, and a key with no match returns null.
    /// </summary>
    public AudioClip GetCustomSound(string type)
    {
        CustomSound2 Sound = null;
        Sound = m_Pick.FirstOrDefault(x => x.m_SoundEnum == type);
        if (Sound != null) { return Sound.m_AudioClip; }
        Sound = m_Drop.FirstOrDefault(x => x.m_SoundEnum == type);
        if (Sound != null) { return Sound.m_AudioClip; }
        Sound = m_Castle.FirstOrDefault(x => x.m_SoundEnum == type);
        if (Sound != null) { return Sound.m_AudioClip; }
        Sound = m_CastleF1.FirstOrDefault(x => x.m_SoundEnum == type);
        if (Sound != null) { return Sound.m_AudioClip; }
        Sound = m_CastleF2.FirstOrDefault(x => x.m_SoundEnum == type);
        if (Sound != null) { return Sound.m_AudioClip; }
        Sound = m_CastleF3.FirstOrDefault(x => x.m_SoundEnum == type);
        if (Sound != null) { return Sound.m_AudioClip; }
        return null;
    }
    public static int m_InstrumentCount;
    public static List<Transform> m_Instruments = new List<Transform>();
    /// <summary>
    /// Returns 0 when no instrument is registered; otherwise returns the playback time, in seconds,
    /// of the first AudioSource found under the first registered transform.
    /// </summary>
    public static float GetInstrumentDelta()
    {
        if (m_Instruments.Count == 0) { return 0; }
        return m_Instruments[0].GetComponentInChildren<AudioSource>().time;

    }
    /// <summary>
    /// Each call also adds one to or subtracts one from m_InstrumentCount.
    /// </summary>
    public static void AddInstrument(Transform t) { m_Instruments.Add(t); m_InstrumentCount++; }
    public static void RemoveInstrument(Transform t) { m_Instruments.Remove(t); m_InstrumentCount--; }
}
[System.Serializable]
public class CustomSound2
{
    [HorizontalGroup("Split")]
    [VerticalGroup("Split/Left")]
    public string m_SoundEnum;
    [HideLabel]
    [VerticalGroup("Split/Right")]
    public AudioClip m_AudioClip;
    public int m_Index;
}
[System.Serializable]
public struct SoundType
{
    [HideLabel]
    public string m_SoundEnum;
    public SoundType(string s)
    {
        m_SoundEnum = s;
    }
}
