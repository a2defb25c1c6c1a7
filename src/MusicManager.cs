using UnityEngine;

/// <summary>
/// Plays the clips under Resources/Sound: a looping background source and an effect source. Made
/// on first use and kept across scenes.
/// </summary>
public class MusicManager : MonoBehaviour
{
    static MusicManager instance;
    AudioSource bgSource;
    AudioSource effSource;

    public static MusicManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject("MusicManager");
                DontDestroyOnLoad(obj);
                instance = obj.AddComponent<MusicManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        bgSource = gameObject.AddComponent<AudioSource>();
        bgSource.loop = true;
        effSource = gameObject.AddComponent<AudioSource>();
        // Starts muted where the saved settings say so.
        PlayerManager.InitPlayer();
        MuteBG(!PlayerManager._PlayerData.isMusicOpen);
        MuteEffect(!PlayerManager._PlayerData.isSoundOpen);
    }

    public void PlayMusicBG(string name)
    {
        bgSource.clip = Resources.Load<AudioClip>("Sound/" + name);
        bgSource.Play();
    }

    public void PlayMusicEff(string name)
    {
        effSource.PlayOneShot(Resources.Load<AudioClip>("Sound/" + name));
    }

    public void MuteBG(bool mute)
    {
        bgSource.mute = mute;
    }

    public void MuteEffect(bool mute)
    {
        effSource.mute = mute;
    }
}
