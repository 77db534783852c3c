/*
 * Plays and stops audio by index into two AudioSource arrays filled in the inspector, routing
 * sound effects and music through the SoundManager extension methods; an index outside an array
 * throws. Only PlaySound checks Setting.isSoundOff, and stopAll calls SoundManager.StopAll and
 * then stops each music source.
 */
using UnityEngine;

namespace DigitalRuby.SoundManagerNamespace {
    public class SoundMn : MonoBehaviour {
        public AudioSource[] SoundAudioSources;
        public AudioSource[] MusicAudioSources;

        void Start() {}

        public void stopAll() {
            SoundManager.StopAll();
            for (int i = 0; i < MusicAudioSources.Length; i++) {
                MusicAudioSources[i].Stop();
            }
        }

        public void PlayerLoopingSound(int index) {
            SoundAudioSources[index].PlayLoopingSoundManaged();
        }

        public void PlaySound(int index) {
            if (Setting.isSoundOff)
                return;
            SoundAudioSources[index].PlayOneShotSoundManaged(SoundAudioSources[index].clip);
        }

        public void StopSound(int index) {
            SoundAudioSources[index].Stop();
        }

        public void PlayMusic(int index) {
            MusicAudioSources[index].PlayLoopingMusicManaged(0.5f, 1, true);
        }

        void Update() {}
    }
}
