/*
 * Plays clips loaded by name from the Sounds folder of Resources through two AudioSources on one
 * GameObject. Short sounds go through one source as one-shots, so they can overlap. Battle music
 * goes through a second, looping source, and each new track replaces its clip.
 */
using UnityEngine;

namespace Assets.Core.Manager
{
    /// <summary>
    /// Plays short sounds and one looping music track from Resources/Sounds.
    /// </summary>
    public class SoundManager
    {
        private const string _soundsPath = "Sounds/";

        private readonly AudioSource _soundSource;
        private readonly AudioSource _musicSource;

        public SoundManager(GameObject root)
        {
            _soundSource = root.AddComponent<AudioSource>();
            _musicSource = root.AddComponent<AudioSource>();
            _musicSource.loop = true;
        }

        public void PlaySound(string soundName)
        {
            _soundSource.PlayOneShot(Resources.Load<AudioClip>(_soundsPath + soundName));
        }

        public void PlayBattleSound(string soundName)
        {
            // A new clip followed by Play restarts from the beginning and replaces any track that
            // is already playing.
            _musicSource.clip = Resources.Load<AudioClip>(_soundsPath + soundName);
            _musicSource.Play();
        }

        public void StopBattleSound()
        {
            _musicSource.Stop();
        }
    }
}
