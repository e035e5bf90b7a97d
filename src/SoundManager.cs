/*
 * Plays music on one AudioSource and effects on another, through the Singleton instance. A new
 * music clip replaces the current one, while effects overlap as one-shots.
 */
using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// Plays the music on musicSource and one-shot effects on sfxSource.
    /// </summary>
    public class SoundManager : Singleton<SoundManager>
    {
        public AudioSource musicSource;
        public AudioSource sfxSource;

        public void PlayMusic(AudioClip clip, bool loop)
        {
            musicSource.Stop();
            musicSource.clip = clip;
            musicSource.loop = loop;
            musicSource.Play();
        }

        public static void PlaySingle(AudioClip clip)
        {
            Instance.sfxSource.PlayOneShot(clip);
        }

        public static void PlayRandomSfx(params AudioClip[] clips)
        {
            if (clips == null || clips.Length == 0)
                return;

            // The int overload of Random.Range leaves out the upper bound, so three clips give an
            // index of 0, 1 or 2.
            Instance.sfxSource.PlayOneShot(clips[Random.Range(0, clips.Length)]);
        }
    }
}
