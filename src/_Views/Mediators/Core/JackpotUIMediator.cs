/*
 * Presents jackpot wins and cycles through the available jackpots. Once StartJackpot runs, Update
 * counts down JackpotPeriod seconds and then dispatches GetJackpotSignal with the next index
 * modulo NumberOfJackpots, repeating until a disconnect clears the flag. A ShowJackpotWin signal
 * sets the titles, plays the jackpot animation forward, shows the transition screen, label, header
 * and a delayed firework, and arms a countdown of 4 seconds for poker or 6 otherwise. When that
 * countdown expires, Update hides the win objects, dispatches the total bet, the win-finished
 * signal and a stop of auto play, hides the transition screen and plays the animation backwards.
 */
using System;
using System.Collections;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.Signals;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;
using UniExtensions;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Core
{
    public class JackpotUIMediator : Mediator
    {
        /// <summary>
        /// Seconds left until the next jackpot switch; reloaded from SwitchPeriod after each
        /// switch.
        /// </summary>
        private float _switchPeriod;
        /// <summary>
        /// Grows on every switch; the modulo in Update maps it to a valid jackpot index.
        /// </summary>
        private int _currentJackpotIndex;
        /// <summary>
        /// True while the jackpot cycle runs; set by StartJackpot and cleared on disconnect.
        /// </summary>
        private bool _isStarted;

        /// <summary>
        /// Child objects found by name in Start. They have to exist under this object, or the win
        /// handler and the teardown throw and only log.
        /// </summary>
        private GameObject _jackpotWinLabel;
        private GameObject _jackpotWinHeader;
        private GameObject _jackpotFirework;
        
        private JackpotUI _view;
        /// <summary>
        /// Countdown lengths in seconds for the win presentation; poker uses the shorter one.
        /// </summary>
        private const float JackpotStartDelay = 6.0f;
        private const float JackpotStartDelayPoker = 4.0f;
        /// <summary>
        /// Armed by OnShowJackpotWin. Update runs the teardown once, when the countdown drops below
        /// zero, and then clears this flag.
        /// </summary>
        private bool _delayedJackpotStart;
        private float _jackpotStartDelay;
        /// <summary>
        /// Type of the win being shown, kept so the teardown in Update can dispatch it and reverse
        /// the matching animation.
        /// </summary>
        private int _jackpotType;

        /// <summary>
        /// Copy of GameModel.JackpotPeriod taken by the first StartJackpot; the countdown field is
        /// reloaded from it after every switch.
        /// </summary>
        public float SwitchPeriod { get; set; }

        [Inject]
        public GetJackpotSignal GetJackpotSignal { get; set; }

        [Inject]
        public StartJackpotSignal StartJackpotSignal { get; set; }

        [Inject]
        public ShowJackpotWinSignal ShowJackpotWin { get; set; }

        [Inject]
        public ShowJackpotWinFinishedSignal ShowJackpotWinFinishedSignal { get; set; }

        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public WebChannelAGameSide WebChannelAGameSide { get; set; }

        [Inject]
        public StartApplicationSignal StartApplicationSignal { get; set; }

        [Inject]
        public TotalBetUpdatedSignal TotalBetUpdatedSignal { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public JackpotUI View
        {
            set { _view = value; }
        }

        [Inject]
        public GameModel GameModel { get; set; }

        /// <summary>
        /// Resolves the win label, header and firework children by name. Both the win handler and
        /// the teardown toggle them. Because the index starts at 0 and is incremented before use,
        /// the first switch dispatches index 1.
        /// </summary>
        private void Start()
        {
            try
            {
                _currentJackpotIndex = 0;
                _jackpotWinLabel = gameObject.FindChild("JackpotWinValue");
                _jackpotWinHeader = gameObject.FindChild("JackpotWinHeader");
                _jackpotFirework = gameObject.FindChild("JackpotFirework");
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// StartJackpotSignal and ShowJackpotWin arm the two timers that Update advances. The
        /// disconnect event stops the switching cycle.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                StartJackpotSignal.AddListener(StartJackpot);
                ShowJackpotWin.AddListener(OnShowJackpotWin);
                WebChannelAGameSide.OnDisconect += OnDisconect;
                base.OnRegister();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                StartJackpotSignal.RemoveListener(StartJackpot);
                ShowJackpotWin.RemoveListener(OnShowJackpotWin);
                WebChannelAGameSide.OnDisconect -= OnDisconect;
                base.OnRemove();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// The arrow keys call the win presentation directly with types 0, 1 and 2. After that, the
        /// two countdowns advance independently by the frame time.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown("up"))
            {
                OnShowJackpotWin(0,250000);
            }
            else if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                OnShowJackpotWin(1, 100000);

            }
            else if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                OnShowJackpotWin(2, 100000);
            }
            if (_isStarted)
            {
                // Example: with JackpotPeriod 5 and NumberOfJackpots 3, a switch fires once the
                // countdown passes below zero just after 5 seconds. The dispatched indices run 1,
                // 2, 0, 1 and so on.
                _switchPeriod -= Time.deltaTime;
                if (_switchPeriod < 0.0f)
                {
                    try
                    {
                        _currentJackpotIndex++;
                        // If NumberOfJackpots is 0, the modulo throws DivideByZeroException and
                        // the catch logs it. The period is then not reloaded, so the attempt
                        // repeats every frame.
                        int jackpotIndex = _currentJackpotIndex % GameModel.NumberOfJackpots;
                        GetJackpotSignal.Dispatch(jackpotIndex);
                        _switchPeriod = SwitchPeriod;
                    }
                    catch (Exception exception)
                    {
                        UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
                    }
                }
            }
            if (_delayedJackpotStart)
            {
                _jackpotStartDelay -= Time.deltaTime;
                if (_jackpotStartDelay < 0.0f)
                {
                    try
                    {
                        // Resets the countdown to the non-poker length; OnShowJackpotWin sets the
                        // right length again before the next presentation.
                        _jackpotStartDelay = JackpotStartDelay;
                        _delayedJackpotStart = false;
                        _jackpotWinLabel.SetActive(false);
                        _jackpotWinHeader.SetActive(false);
                        _jackpotFirework.SetActive(false);
                        // Cleared before the signals below are dispatched, so their listeners
                        // already read IsJackpotStarted as false.
                        GameModel.IsJackpotStarted = false;


                        
                        
                        TotalBetUpdatedSignal.Dispatch(CreditAndWinModel.TotalBet);
                        ShowJackpotWinFinishedSignal.Dispatch(_jackpotType);
                        StopAutoPlaySignal.Dispatch();
                        _view.FadeInOutBck.GetComponent<JackpotFadeInOut>().HideTransitionScreen();
                        // The animation object is deactivated and the label re-enabled. The clip
                        // for this type is then set to play at speed -1 from time 0, the reverse
                        // of the forward play started in OnShowJackpotWin.
                        _view.AnimationObject.SetActive(false);
                        _jackpotWinLabel.SetActive(true);
                        _view.AnimationObject.GetComponent<Animation>().Play(_view.JackpotAnimations[_jackpotType].name);
                        _view.AnimationObject.GetComponent<Animation>()[_view.JackpotAnimations[_jackpotType].name].speed = -1.0f;
                        _view.AnimationObject.GetComponent<Animation>()[_view.JackpotAnimations[_jackpotType].name].time = 0.0f;
                    }
                    catch (Exception exception)
                    {
                        UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Repeated calls leave a running countdown alone. The period is read here only, so a new
        /// JackpotPeriod takes effect after a disconnect and a fresh start.
        /// </summary>
        public void StartJackpot()
        {
            try
            {
                if (!_isStarted)
                {
                    SwitchPeriod = GameModel.JackpotPeriod;
                    _isStarted = true;
                    _switchPeriod = SwitchPeriod;
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// The label text comes from CreditAndWinModel.LocalJackpot, not from jackpotValue.
        /// </summary>
        private void OnShowJackpotWin(int jackpotType, float jackpotValue)
        {
            try
            {
                _jackpotType = jackpotType;
                _delayedJackpotStart = true;

                // Type 0 shows the silver title with silver frames, type 1 hides both titles and
                // uses gold frames, and type 2 shows the gold title with gold frames. Any other
                // type leaves titles and frames as they were.
                if (jackpotType == 0)
                {
                    _view.GoldJackpotTitle.SetActive(false);
                    _view.SilverJackpotTitle.SetActive(true);
                    // SilverAnimTitle and GoldAnimTitle need at least as many sprites as
                    // JackpotAnimTitle; otherwise the loop throws and the rest of the setup is
                    // skipped.
                    for (int i = 0; i < _view.JackpotAnimTitle.Length; i++)
                    {
                        _view.JackpotAnimTitle[i].sprite = _view.SilverAnimTitle[i];
                    }
                }
                else if (jackpotType == 1)
                {
                    _view.GoldJackpotTitle.gameObject.SetActive(false);
                    _view.SilverJackpotTitle.gameObject.SetActive(false);
                    for (int i = 0; i < _view.JackpotAnimTitle.Length; i++)
                    {
                        _view.JackpotAnimTitle[i].sprite = _view.GoldAnimTitle[i];
                    }

                }
                else if (jackpotType == 2)
                {
                    _view.GoldJackpotTitle.gameObject.SetActive(true);
                    _view.SilverJackpotTitle.gameObject.SetActive(false);
                    for (int i = 0; i < _view.JackpotAnimTitle.Length; i++)
                    {
                        _view.JackpotAnimTitle[i].sprite = _view.GoldAnimTitle[i];
                    }
                }

                _view.FadeInOutBck.SetActive(true);
                _view.FadeInOutBck.GetComponent<JackpotFadeInOut>().ShowTransitionScreen();

                // Arms the teardown countdown that Update checks: 4 seconds for poker, 6 for any
                // other game.
                if (GameModel.GameId == GameIds.Poker)
                {
                    _jackpotStartDelay = JackpotStartDelayPoker;
                }
                else
                {
                    _jackpotStartDelay = JackpotStartDelay;
                }
                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.JackpotWin });
                ButtonEnableSignal.Dispatch(false);
                // Plays the clip forward at speed 1; the teardown plays the same clip at speed -1.
                _view.AnimationObject.GetComponent<Animation>().Play(_view.JackpotAnimations[_jackpotType].name);
                _view.AnimationObject.GetComponent<Animation>()[_view.JackpotAnimations[_jackpotType].name].speed = 1.0f;
                
                if (_jackpotWinLabel.GetComponent<DynamicText>() != null)
                {
                    // LocalJackpot is divided by 100 and shown with two decimals, for example
                    // 250000 becomes "2500.00". DynamicText is used first and a plain TextMesh is
                    // the fallback; with neither, the label keeps its old text.
                    _jackpotWinLabel.GetComponent<DynamicText>().SetText(string.Format("{0:0.00}", (CreditAndWinModel.LocalJackpot / 100.0)));
                }
                else if (_jackpotWinLabel.GetComponent<TextMesh>() != null)
                {
                    _jackpotWinLabel.GetComponent<TextMesh>().text = string.Format("{0:0.00}", (CreditAndWinModel.LocalJackpot / 100.0));
                }
                // The header key is Strings.JackpotHeader with the type number appended, so each
                // type reads its own localized header.
                _jackpotWinHeader.GetComponent<DynamicText>().SetText(SmartLocalization.LanguageManager.Instance.GetTextValue(Strings.JackpotHeader + jackpotType));
                // The firework appears half a second after the rest of the presentation.
                StartCoroutine(JackpotFireworkStart(0.5f));

            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Stops the jackpot switching; a later StartJackpot can restart it.
        /// </summary>
        private void OnDisconect(string reason)
        {
            _isStarted = false;
        }

        private void OnStartApplication(InitializationDto initializationDto)
        {
            _isStarted = true;
        }

        /// <summary>
        /// Coroutine on this MonoBehaviour that activates the firework after the given number of
        /// seconds.
        /// </summary>
        private IEnumerator JackpotFireworkStart(float time)
        {
            yield return new WaitForSeconds(time);
            _jackpotFirework.SetActive(true);
        }
    }
}
