// Stand-in for Unity's audio: AudioClip (a name) and AudioSource (Play just logs).
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() { Debug.Log("sound " + clip?.name); }
    }
}
