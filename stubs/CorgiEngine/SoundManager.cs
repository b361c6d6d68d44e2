// Stand-in for the Corgi Engine (used as it is): the sound manager (plain: plays nothing, keeps what was asked to play).
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    public class SoundManager : PersistentSingleton<SoundManager>
    {
        public AudioClip CurrentMusic;
        public List<AudioClip> PlayedSounds = new List<AudioClip>();

        public void PlayBackgroundMusic(AudioClip music) => CurrentMusic = music;
        public void StopBackgroundMusic() => CurrentMusic = null;
        public void PlayOneShot(AudioClip clip, float volume = 1f) => PlayedSounds.Add(clip);
        public void PlaySound(AudioClip clip, Vector3 position) => PlayedSounds.Add(clip);
    }
}
