/*
 * Plays a clip through a new GameObject with its own AudioSource at the given position, and
 * returns that object; a pitch of 0 is treated as 1.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public static class AudioHelper
    {
        public static GameObject Play(AudioClip clip, Vector3 position, string name, bool loop, float pitch, float pan)
        {
            var newAudio = new GameObject(name) { transform = { position = position } };
            var source = newAudio.AddComponent<AudioSource>();
            source.clip = clip;
            source.pitch = pitch == 0f ? 1f : pitch;
            source.Play();
            source.panStereo = pan;
            source.loop = loop;

            if (!loop)
            {
                // A non-looping sound is destroyed when the clip ends at its pitch, e.g. a 2 s
                // clip at pitch 2 after 1 s. Looping sounds stay until the caller destroys them.
                Object.Destroy(newAudio, clip.length / Mathf.Abs(source.pitch));
            }
            return newAudio;
        }
    }
}
