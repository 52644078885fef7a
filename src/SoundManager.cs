/*
 * Plays sound effects through AudioCenter and keeps only one SoundManager: a later instance
 * destroys its own GameObject in Awake. Names in SOUND_LIST are loaded at startup, and their
 * AudioCenter ids are cached by name. Play returns at once while IsMute is set. Otherwise it looks
 * up the cached id, loading the sound and storing its id on a cache miss.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    [SerializeField]
    private string[] SOUND_LIST;

    public static bool IsMute = false;
    private AudioSource mAudioSource;
    private Dictionary<string, AudioClip> mDicAudioSources = new Dictionary<string, AudioClip>();
    private Dictionary<string, int> mDicAudioSourceIds = new Dictionary<string, int>();
    private static SoundManager instance;

    void Awake()
    {
        if (null != instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        mAudioSource = gameObject.AddComponent<AudioSource>();
        mAudioSource.hideFlags = HideFlags.HideInInspector;

        foreach (var name in SOUND_LIST)
        {
            // Null or empty entries in the serialized list are skipped.
            if (!string.IsNullOrEmpty(name))
            {
                PreLoad(name);
            }
        }
    }

    //------------------------------------------------------------------
    // 효과음 재생
    //------------------------------------------------------------------
    public static void Play(string name, float volume = 1)
    {
        if (IsMute)
        {
            return;
        }

        PlayAudioCenter(name);
    }

    private void PreLoad(string name)
    {
        int ret = AudioCenter.loadSound(name);

        mDicAudioSourceIds[name] = ret;
    }

    private static void PlayAudioCenter(string name)
    {
        int id = 0;
        // Relies on instance, which Awake assigns. A name not preloaded is loaded here once, and
        // later calls reuse its stored id.
        if (!instance.mDicAudioSourceIds.TryGetValue(name, out id))
        {
            id = AudioCenter.loadSound(name);
            instance.mDicAudioSourceIds[name] = id;
        }

        AudioCenter.playSound(id);
    }
}
