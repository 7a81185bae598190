/*
 * Plays and stops game sounds by name on desktop builds, looking clips up in a list of files
 * loaded from disk rather than in assigned clips. Start sets the base path, restores mute or full
 * volume from the "Sounds" PlayerPrefs key, starts the looping main theme and then runs the file
 * scan. Each sound is started through AudioHelper.Play with "&" plus its sound name, and
 * StopSound, StopAllSounds and StopMainTheme pick objects out of _audioObjects by that same name
 * before destroying them. PlaySound turns a SoundTypes value into its enum name, translates it to
 * a file base name and plays only when a matching loaded clip exists.
 */
using System.Collections.Generic;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Helpers;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Linq;
using System.Collections;
using System;

namespace Assets.Scripts._Views.UIs.Core
{
    public class SoundManagerDesktopUI : View
    {
        /// <summary>
        /// Clips read from disk by LoadFile; while this is null GetExternalAudioClipByName returns
        /// null and PlaySound plays nothing.
        /// </summary>
        private List<AudioClip> _externalAudioClips;
        /// <summary>
        /// Base folder for sound files: the working directory in builds, Assets/ inside the editor.
        /// </summary>
        private string _path = @"./";
        /// <summary>
        /// Substrings that ValidType accepts in a file extension.
        /// </summary>
        private readonly string[] _fileTypes = { "ogg", "wav" };

        public List<AudioClip> AudioClips;
        public AudioClip MainTheme;

        private List<GameObject> _audioObjects;
        private float _defaultVolume;
        /// <summary>
        /// Volume per level index; the toggle here moves only between index 0 (silent) and 3
        /// (full).
        /// </summary>
        private List<float> _volumeLevels;
        private int _currentVolumeLevel;

        protected override void Start()
        {
            if (Application.isEditor)
            {
                _path = @"Assets/";
            }

            _volumeLevels = new List<float> { 0, 0.3f, 0.7f, 1 };

            // Presence of the key, whatever its value, means sound on; a missing key starts muted.
            if (PlayerPrefs.HasKey("Sounds"))
            {
                _currentVolumeLevel = 3;
            }
            else
            {
                _currentVolumeLevel = 0;
            }

            AudioListener.volume = _volumeLevels[_currentVolumeLevel];
            _defaultVolume = AudioListener.volume;
            _audioObjects = new List<GameObject>();

            // The theme loops under the "&MainTheme" name, which StopAllSounds spares and
            // StopMainTheme targets.
            if (MainTheme != null)
            {
                var audioObject = AudioHelper.Play(MainTheme, Vector3.zero, "&MainTheme", true, 1, 0);
                _audioObjects.Add(audioObject);
            }

            GetFilesInDirectory();
            base.Start();
        }

        private void GetFilesInDirectory()
        {
        }

        /// <summary>
        /// Substring test, so any extension containing "ogg" or "wav" anywhere passes, e.g. "wave";
        /// the comparison is case-sensitive, so "WAV" fails.
        /// </summary>
        private bool ValidType(string extension)
        {
            foreach (var type in _fileTypes)
            {
                if (extension.IndexOf(type) > -1)
                {
                    return true;
                }
            }

            return false;
        }

        IEnumerator LoadFile(string path)
        {
            var www = new WWW("file://" + path);
            var clip = www.audioClip;

            while (clip.loadState != AudioDataLoadState.Loaded)
            {
                yield return www;
            }

            clip = www.GetAudioClip(false);
            // Only backslash is split, so a path with forward slashes keeps its full text as the
            // name; "sounds\jackpot.ogg" gives "jackpot.ogg", which the lookup later strips to
            // "jackpot".
            var parts = path.Split('\\');
            clip.name = parts[parts.Length - 1];

            _externalAudioClips.Add(clip);
        }

        /// <summary>
        /// Loop, Pitch and Pan come straight from the DTO; nothing plays when no loaded clip
        /// matches.
        /// </summary>
        public void PlaySound(SoundDto soundDto)
        {
            var name = Enum.GetName(typeof(SoundTypes), soundDto.SoundType);
            var audioClip = GetExternalAudioClipByName(name);

            if (audioClip != null)
            {
                var audioObject = AudioHelper.Play(audioClip, Vector3.zero, "&" + name, soundDto.Loop, soundDto.Pitch, soundDto.Pan);
                _audioObjects.Add(audioObject);
            }
        }

        public void StopSound(SoundDto soundDto)
        {
            var soundName = Enum.GetName(typeof(SoundTypes), soundDto.SoundType);
            // Exact name match, e.g. SoundTypes.Win finds only objects named "&Win"; null entries,
            // including destroyed objects through Unity's overloaded null check, are skipped.
            var audioObjects = _audioObjects.Where(item => item != null && item.name == "&" + soundName).ToList();

            // Loops over a snapshot, so removing from _audioObjects inside the loop does not
            // disturb the iteration; Destroy takes effect at the end of the frame.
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
            // Every tracked sound except the main theme.
            var audioObjects = _audioObjects.Where(item => item != null && item.name != "&MainTheme").ToList();

            for (var i = 0; i < audioObjects.Count; i++)
            {
                if (audioObjects[i] != null)
                {
                    Destroy(audioObjects[i]);
                    _audioObjects.Remove(audioObjects[i]);
                }
            }
        }

        /// <summary>
        /// Toggles between mute (index 0, volume 0) and full (index 3, volume 1), flips the
        /// PlayerPrefs key to match so the next Start restores the same state, and returns the new
        /// index.
        /// </summary>
        public int ChangeVolumeLevel()
        {
            _currentVolumeLevel = _currentVolumeLevel > 0 ? 0 : 3;

            if (PlayerPrefs.HasKey("Sounds"))
            {
                PlayerPrefs.DeleteKey("Sounds");
            }
            else
            {
                // Only the key's presence is read, so the stored value does not matter.
                PlayerPrefs.SetString("Sounds", "a");
            }

            AudioListener.volume = _volumeLevels[_currentVolumeLevel];
            return _currentVolumeLevel;
        }

        /// <summary>
        /// Maps an enum name to a file base name, then returns the single loaded clip whose name
        /// equals it once ".wav" and ".ogg" are removed.
        /// </summary>
        private AudioClip GetExternalAudioClipByName(string clipName)
        {
            var translatedClipName = string.Empty;

            // Bet and ClickOnStart share one file name; names without a case here are not
            // translated.
            switch (clipName)
            {
                case "ReelMove":
                    translatedClipName = "okretanje-reelova";
                    break;
                case "ReelStop":
                    translatedClipName = "zaustavljanje-reelova";
                    break;
                case "ToCredit":
                    translatedClipName = "kolektovanje-dobitka-na-start-dugme";
                    break;
                case "Win":
                    translatedClipName = "prikazivanje-dobitaka-po-linijama";
                    break;
                case "AutoOn":
                    translatedClipName = "auto-on";
                    break;
                case "Bet":
                    translatedClipName = "klik-na-start-dugme";
                    break;
                case "RedBlackLose":
                    translatedClipName = "kada-igrac-klikne-na-pogresnu-kartu-i-izgubi";
                    break;
                case "RedBlackWin":
                    translatedClipName = "kada-igrac-klikne-na-dobru-kartu-i-dobije";
                    break;
                case "CardsMove":
                    translatedClipName = "menjanje-karata-u-red-black";
                    break;
                case "ChangeLineNumber":
                    translatedClipName = "menjanje-broja-linija";
                    break;
                case "ClickOnStart":
                    translatedClipName = "klik-na-start-dugme";
                    break;
                case "ClickOnScatter":
                    translatedClipName = "klik-na-postansku-marku";
                    break;
                case "ClickOnGambler":
                    translatedClipName = "klik-na-gambler-dugme";
                    break;
                case "Scatter":
                    translatedClipName = "kada-se-padnu-sketeri";
                    break;
                case "BonusWin":
                    translatedClipName = "kada-se-padne-bonus";
                    break;
                case "JackpotWin":
                    translatedClipName = "jackpot";
                    break;
                case "RedButtonClick":
                    translatedClipName = "klik-na-crveno-dugme";
                    break;
                case "BlackButtonClick":
                    translatedClipName = "klik-na-black-dugme";
                    break;
                case "ChangeLine1":
                    translatedClipName = "promena-linija-na-1";
                    break;
                case "ChangeLine3":
                    translatedClipName = "promena-linija-na-3"; ;
                    break;
                case "ChangeLine5":
                    translatedClipName = "promena-linija-na-5";
                    break;
                case "ChangeLine7":
                    translatedClipName = "promena-linija-na-7";
                    break;
                case "ChangeLine9":
                    translatedClipName = "promena-linija-na-9";
                    break;
                case "ChangeLine10":
                    translatedClipName = "promena-linija-na-10";
                    break;
                case "ChangeLine15":
                    translatedClipName = "promena-linija-na-15";
                    break;
                case "ChangeLine20":
                    translatedClipName = "promena-linija-na-20";
                    break;
                case "ChangeSound1":
                    translatedClipName = "promena-zvuka-na-1";
                    break;
                case "ChangeSound2":
                    translatedClipName = "promena-zvuka-na-2";
                    break;
                case "ChangeSound3":
                    translatedClipName = "promena-zvuka-na-3";
                    break;
                case "ChangeHelp":
                    translatedClipName = "promena-help-ekrana";
                    break;
                case "BonusSymbolInReel":
                    translatedClipName = "kada-se-padne-bonus-simbol-u-reelu";
                    break;
                case "ScatterSymbolInReel":
                    translatedClipName = "kada-se-padne-scatter-simbol-u-reelu";
                    break;
                case "ReelStop0":
                    translatedClipName = "zaustavljanje-reelova0";
                    break;
                case "ReelStop1":
                    translatedClipName = "zaustavljanje-reelova1";
                    break;
                case "ReelStop2":
                    translatedClipName = "zaustavljanje-reelova2";
                    break;
                case "ReelStop3":
                    translatedClipName = "zaustavljanje-reelova3";
                    break;
                case "ReelStop4":
                    translatedClipName = "zaustavljanje-reelova4";
                    break;
                case "ReelStop5":
                    translatedClipName = "zaustavljanje-reelova5";
                    break;
                case "ReelStop6":
                    translatedClipName = "zaustavljanje-reelova6";
                    break;
                case "ReelStop7":
                    translatedClipName = "zaustavljanje-reelova7";
                    break;
                case "ReelStop8":
                    translatedClipName = "zaustavljanje-reelova8";
                    break;
                case "ReelStop9":
                    translatedClipName = "zaustavljanje-reelova9";
                    break;
                case "WinSymbol0":
                    translatedClipName = "kada-se-padne-dobitak-sa-simbolom-0";
                    break;
                case "WinSymbol1":
                    translatedClipName = "kada-se-padne-dobitak-sa-simbolom-1";
                    break;
                case "WinSymbol2":
                    translatedClipName = "kada-se-padne-dobitak-sa-simbolom-2";
                    break;
                case "WinSymbol3":
                    translatedClipName = "kada-se-padne-dobitak-sa-simbolom-3";
                    break;
                case "WinSymbol4":
                    translatedClipName = "kada-se-padne-dobitak-sa-simbolom-4";
                    break;
                case "WinSymbol5":
                    translatedClipName = "kada-se-padne-dobitak-sa-simbolom-5";
                    break;
                case "WinSymbol6":
                    translatedClipName = "kada-se-padne-dobitak-sa-simbolom-6";
                    break;
                case "WinSymbol7":
                    translatedClipName = "kada-se-padne-dobitak-sa-simbolom-7";
                    break;
                case "WinSymbol8":
                    translatedClipName = "kada-se-padne-dobitak-sa-simbolom-8";
                    break;
                case "WinSymbol9":
                    translatedClipName = "kada-se-padne-dobitak-sa-simbolom-9";
                    break;
                case "WinSymbol10":
                    translatedClipName = "kada-se-padne-dobitak-sa-simbolom-10";
                    break;
                case "WinSymbol11":
                    translatedClipName = "kada-se-padne-dobitak-sa-simbolom-11";
                    break;
                case "WinSymbol12":
                    translatedClipName = "kada-se-padne-dobitak-sa-simbolom-12";
                    break;
                case "WinSymbol13":
                    translatedClipName = "kada-se-padne-dobitak-sa-simbolom-13";
                    break;
                case "FlipCard":
                    translatedClipName = "okretanje-karata";
                    break;
                case "HoldCard":
                    translatedClipName = "zadrzavanje-karata";
                    break;
                case "PokerWin":
                    translatedClipName = "poker-dobitak";
                    break;
                case "SuggestedCards":
                    translatedClipName = "predlog-karata-za-zadrzavanje";
                    break;
                case "SpreadSymbolPick":
                    translatedClipName = "kada-se-vrte-simboli-na-ulasku-u-bonus";
                    break;
                case "Spread":
                    translatedClipName = "kada-se-rasire-simboli";
                    break;
            }

            if (_externalAudioClips == null)
            {
                return null;
            }

            // SingleOrDefault returns null on no match and throws if two loaded files strip to the
            // same name, such as x.wav and x.ogg; Replace removes the suffixes anywhere in the
            // name, not only at the end.
            return _externalAudioClips.SingleOrDefault(audioClip => audioClip.name.Replace(".wav", string.Empty).Replace(".ogg", string.Empty) == translatedClipName);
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
