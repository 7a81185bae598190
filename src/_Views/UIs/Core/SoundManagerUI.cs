/*
 * Plays and stops game sounds using the clips assigned in the AudioClips list, matched by
 * SoundTypes enum name. Start restores mute or full volume from the presence of the "Sounds"
 * PlayerPrefs key and starts the looping main theme. Each sound is started with "&" plus its name
 * and tracked in _audioObjects, and the stop methods match that name before destroying.
 * ChangeVolumeLevel toggles the volume and the key together.
 */
using System.Collections.Generic;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Helpers;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Linq;
using System;

namespace Assets.Scripts._Views.UIs.Core
{
    public class SoundManagerUI : View
    {
        public List<AudioClip> AudioClips;
        public AudioClip MainTheme;

        private List<GameObject> _audioObjects;
        private float _defaultVolume;

        private List<float> _volumeLevels;
        private int _currentVolumeLevel;
        
        protected override void Start()
        {           
            // Only index 0 (silent) and 3 (full) are ever selected in this class.
            _volumeLevels = new List<float> { 0, 0.3f, 0.7f, 1 };

            if (PlayerPrefs.HasKey("Sounds"))
            {
                _currentVolumeLevel = 3;
            }
            else
            {
                _currentVolumeLevel = 0;
            }

            AudioListener.volume = _volumeLevels[_currentVolumeLevel];
            
           UnityEngine.Debug.Log("Override start SoundManagerUI " + _currentVolumeLevel);
            _defaultVolume = AudioListener.volume;
            _audioObjects = new List<GameObject>();

            if (MainTheme != null)
            {
                var audioObject = AudioHelper.Play(MainTheme, Vector3.zero, "&MainTheme", true, 1, 0);
                _audioObjects.Add(audioObject);
            }
            
            base.Start();
        }

        public void PlaySound(SoundDto soundDto)
        {
            var name = Enum.GetName(typeof(SoundTypes), soundDto.SoundType);
            var audioClip = GetAudioClipByName(name);

            if (audioClip != null)
            {
                var audioObject = AudioHelper.Play(audioClip, Vector3.zero, "&" + name, soundDto.Loop, soundDto.Pitch, soundDto.Pan);
                // Prunes entries whose objects were destroyed, which Unity's overloaded null check
                // reports as null, so the list does not keep finished sounds.
                _audioObjects.RemoveAll(item => item == null);
                _audioObjects.Add(audioObject);
            }
        }

        public void StopSound(SoundDto soundDto)
        {
            var soundName = Enum.GetName(typeof(SoundTypes), soundDto.SoundType);
            // Snapshot of exact name matches, so removing from _audioObjects inside the loop does
            // not disturb the iteration.
            var audioObjects = _audioObjects.Where(item => item != null && item.name == "&" + soundName).ToList();

            for (var i = 0; i < audioObjects.Count; i++)
            {
                if (audioObjects[i] != null)
                {
                    Destroy(audioObjects[i]);
                    _audioObjects.Remove(audioObjects[i]);
                }
            }
        }

        public void StopAllSounds()
        {
            // Everything except the main theme is stopped.
            var audioObjects = _audioObjects.Where(item => item != null && item.name != "&MainTheme");

			if(audioObjects != null) {
				var lst = audioObjects.ToList();
	            for (var i = 0; i < lst.Count; i++)
	            {
	                if (lst[i] != null)
	                {
	                    Destroy(lst[i]);
	                    _audioObjects.Remove(lst[i]);
	                }
	            }
			}
        }

        public int ChangeVolumeLevel()
        {
            // Flips between 0 and 3 and toggles the key so the next Start restores the same state;
            // returns the new index.
            _currentVolumeLevel = _currentVolumeLevel > 0 ? 0 : 3;

            if (PlayerPrefs.HasKey("Sounds"))
            {
                PlayerPrefs.DeleteKey("Sounds");
            }
            else
            {
                PlayerPrefs.SetString("Sounds", "a");
            }

            AudioListener.volume = _volumeLevels[_currentVolumeLevel];
            return _currentVolumeLevel;
        }

        /// <summary>
        /// Exact, case-sensitive match on the enum name; returns null when none match and throws if
        /// two assigned clips share the name.
        /// </summary>
        private AudioClip GetAudioClipByName(string clipName)
        {
            return AudioClips.SingleOrDefault(audioClip => audioClip.name == clipName);
        }

        /// <summary>
        /// Destroys only the theme's objects, leaving other sounds playing.
        /// </summary>
        public void StopMainTheme()
        {
            var audioObjects = _audioObjects.Where(item => item != null && item.name == "&MainTheme").ToList();

            for (var i = 0; i < audioObjects.Count; i++)
            {
                if (audioObjects[i] != null)
                {
                    Destroy(audioObjects[i]);
                    _audioObjects.Remove(audioObjects[i]);
                }
            }
        }
    }
}
