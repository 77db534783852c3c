// Stand-in for Digital Ruby's Sound Manager: plays nothing, keeps which sources are playing.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.SoundManagerNamespace
{
    public static class SoundManager
    {
        internal static readonly HashSet<AudioSource> playing = new HashSet<AudioSource>();

        public static void StopAll()
        {
            foreach (AudioSource source in playing) source.Stop();
            playing.Clear();
        }
    }

    public static class AudioSourceExtensions
    {
        public static void PlayLoopingSoundManaged(this AudioSource source)
        {
            source.Play();
            SoundManager.playing.Add(source);
        }

        /// <summary>
        /// Plays nothing here, unlike Sound Manager, which plays the clip once through the source.
        /// </summary>
        public static void PlayOneShotSoundManaged(this AudioSource source, AudioClip clip) { }

        public static void PlayLoopingMusicManaged(this AudioSource source, float volumeScale, float fadeSeconds, bool persist)
        {
            source.Play();
            SoundManager.playing.Add(source);
        }
    }
}
