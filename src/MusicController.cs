using UnityEngine;

public class MusicController : MonoBehaviour
{
    public static MusicController Music;

    [SerializeField]
    private AudioClip menu_clip;
    private AudioSource audio_source;

    void Awake()
    {
        Music = this;
        audio_source = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Loops the menu music. When it is already playing it goes on without a restart.
    /// </summary>
    public void BG_menu()
    {
        if (audio_source.clip == menu_clip && audio_source.isPlaying)
            return;
        audio_source.clip = menu_clip;
        audio_source.loop = true;
        audio_source.Play();
    }
}
