using UnityEngine;

public class AudioManager : MonoBehaviour {
    public static AudioManager Instance;
    public AudioClip[] m_clips;

    void Awake() {
        Instance = this;
    }

    public void Play( string clipName ) {
        foreach( AudioClip clip in m_clips ?? new AudioClip[0] ) {
            if( clip != null && clip.name == clipName ) {
                AudioSource source = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
                source.clip = clip;
                source.Play();
                return;
            }
        }
    }
}
