/*
 * Keeps the most recently awoken instance in a static and plays a clip through this object's
 * AudioSource, taking the first clip in m_clips whose name matches; an unknown name plays nothing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
    public static AudioManager Instance;
    public AudioClip[] m_clips;

    void Awake() {
        Instance = this;
    }

    public void Play( string clipName ) {
        foreach( AudioClip clip in m_clips ) {
            if( clip.name == clipName ) {
                AudioSource source = GetComponent<AudioSource>();
                source.clip = clip;
                source.Play();
                return;
            }
        }
    }
}
