using DarkTonic.MasterAudio;
using UnityEngine;

public class AudioControl : MonoBehaviour {

    /// <summary>
    /// Set in Start, not Awake, so callers that run earlier see null.
    /// </summary>
    public static AudioControl Instance;
    // Use this for initialization
    void Start()
    {
        // A copy from loading this scene again goes, so the music plays once.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        OpenSound("bg");
        // Keeps the background music object alive across scene loads.
        DontDestroyOnLoad(gameObject);

    }

    public void OpenSound(string name)
    {
        MasterAudio.PlaySound(name);
    }
}
