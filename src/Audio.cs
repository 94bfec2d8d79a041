using QuataVik;
using UnityEngine;

/// <summary>
/// Sound switch, kept in the player's preferences, and the sound effects played by name.
/// </summary>
public class Audio : MonoBehaviour
{
    public static Audio Instance { get; private set; }

    /// <summary>
    /// Stored as "off" so a save without the preference starts with sound on.
    /// </summary>
    private const string audioOffKey = "audio_off";

    public bool isAudioOn
    {
        get { return !PersistentDataSync.Instance.GameData().playerPreferences.GetBool(audioOffKey); }
    }

    private void Awake()
    {
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void SetAudio(bool on)
    {
        PersistentDataSync.Instance.GameData().playerPreferences.SetBool(audioOffKey, !on);
    }

    /// <summary>
    /// Headless there is no speaker, so a played effect is written to the log.
    /// </summary>
    public void PlayEffect(string effect)
    {
        if (isAudioOn)
        {
            Debug.Log("[Audio] " + effect);
        }
    }
}
