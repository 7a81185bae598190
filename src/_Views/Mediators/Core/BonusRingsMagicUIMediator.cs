/*
 * Drives entry to and exit from the BonusRingsMagicUI free-game bonus around the view's fade-in. A
 * bonus transition disables buttons, plays the bonus-win sound and arms a countdown of the view's
 * BonusStartDelay. When Update finishes that countdown, it saves the scatter win, zeroes the win
 * display and FreeGameWin, hides the header and sets _isStarting. OnContinueBonus also sets
 * _isStarting and may schedule bonus exit three seconds later, while an exit transition clears the
 * flag. When the fade-in finishes, _isStarting chooses between starting the bonus and finishing it
 * with a win or can-play state.
 */
using System;
using System.Collections;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.Signals;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Core
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    public class BonusRingsMagicUIMediator : Mediator
    {
        private BonusRingsMagicUI _view;
        /// <summary>
        /// True between a bonus entry (countdown end or OnContinueBonus) and
        /// ExitBonusTransitionSignal. OnFadeInFinished reads it, so the order of those signals
        /// decides which branch runs.
        /// </summary>
        private bool _isStarting;
        private bool _delayedBonusStart;
        /// <summary>
        /// Set once the countdown drops below 4 seconds, and cleared when it ends and in
        /// OnContinueBonus.
        /// </summary>
        private bool _showScatterAndBonusPlane;
        private bool _once = true;
        private float _bonusStartDelay;
        private GameObject _bonusSpecialSymbolBackPlane;
        private GameObject _specialSymbolPreview;
        private GameObject _spreadSymbolFrame;
        /// <summary>
        /// Header found by tag when a bonus starts or continues, kept so OnFadeInFinished can show
        /// it again on finish.
        /// </summary>
        private GameObject _header;
        private GameStates _previousState;

        [Inject]
        public StartBonusTransitionSignal StartBonusTransitionSignal { get; set; }

        [Inject]
        public ExitBonusTransitionSignal ExitBonusTransitionSignal { get; set; }

        [Inject]
        public StartBonusSignal StartBonusSignal { get; set; }

        [Inject]
        public FinishBonusSignal FinishBonusSignal { get; set; }

        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }

        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }
        
        [Inject]
        public ShowDoubleUpInfoMessageSignal ShowDoubleUpInfoMessageSignal { get; set; }

        [Inject]
        public ShowInfoLineSignal ShowInfoLineSignal { get; set; }

        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public ChangeStateToCanPlaySignal ChangeStateToCanPlaySignal { get; set; }

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }
            
        [Inject]
        public StopSoundSignal StopSoundSignal { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public BonusRingsMagicUI View
        {
            set
            {
                _view = value;
            }
        }

        [Inject]
        public ContinueBonusSignal ContinueBonusSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public BlockReelsSignal BlockReelsSignal { get; set; }

        [Inject]
        public PrepareBonusExitSignal PrepareBonusExitSignal { get; set; }
        
        public override void OnRegister()
        {
            try
            {
                StartBonusTransitionSignal.AddListener(OnStartBonusTransition);
                ExitBonusTransitionSignal.AddListener(OnExitBonusTransition);
                ContinueBonusSignal.AddListener(OnContinueBonus);
                _view.FadeInFinishedSignal.AddListener(OnFadeInFinished);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                StartBonusTransitionSignal.RemoveListener(OnStartBonusTransition);
                ExitBonusTransitionSignal.RemoveListener(OnExitBonusTransition);
                ContinueBonusSignal.RemoveListener(OnContinueBonus);
                _view.FadeInFinishedSignal.RemoveListener(OnFadeInFinished);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void Start()
        {
            try
            {
                // The countdown length comes from the view, read here and again after each expiry,
                // so a changed view value applies from the next countdown.
                _bonusStartDelay = _view.BonusStartDelay;

                // Optional siblings are looked up under the parent transform; missing ones stay
                // null. If there is no parent, the exception is logged and all three stay unset.
                if (transform.parent.FindChild("BonusSymbolPreview") != null)
                {
                    _specialSymbolPreview = transform.parent.FindChild("BonusSymbolPreview").gameObject;
                }

                if (transform.parent.FindChild("BonusSpecialSymbolBackground") != null)
                {
                    _bonusSpecialSymbolBackPlane = transform.parent.FindChild("BonusSpecialSymbolBackground").gameObject;
                }

                if (transform.parent.FindChild("SpreadSymbolFrame") != null)
                {
                    _spreadSymbolFrame = transform.parent.FindChild("SpreadSymbolFrame").gameObject;
                }
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void Update()
        {
            if (_delayedBonusStart)
            {
                _bonusStartDelay -= Time.deltaTime;
                try
                {
                    // Example: with a BonusStartDelay of 6, this flag turns on after about two
                    // seconds and the block below runs after six.
                    if (_bonusStartDelay < 4 && !_showScatterAndBonusPlane)
                    {
                        _showScatterAndBonusPlane = true;
                    }

                    if (_bonusStartDelay < 0)
                    {
                        // The current ScatterWin is copied to PreviousScatterWin before the
                        // display and FreeGameWin are zeroed for the bonus.
                        CreditAndWinModel.PreviousScatterWin = CreditAndWinModel.ScatterWin;
                        _bonusStartDelay = _view.BonusStartDelay;
                        _delayedBonusStart = false;
                        // Marks the bonus as starting, so the next fade-in completion dispatches
                        // StartBonusSignal instead of finishing.
                        _isStarting = true;
                        WinUpdatedSignal.Dispatch(0);
                        this.CreditAndWinModel.FreeGameWin = 0;
                        _showScatterAndBonusPlane = false;
                        _once = true;

                        // FindGameObjectWithTag returns only active objects, so if the header is
                        // already hidden this finds nothing and _header becomes null.
                        _header = GameObject.FindGameObjectWithTag("Header");
                        if (_header != null)
                        {
                            _header.SetActive(false);
                        }
                    }
                }
                catch (Exception e)
                {
                    UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
                }
            }
        }

        private void OnStartBonusTransition()
        {
            try
            {
                ButtonEnableSignal.Dispatch(false);
                _delayedBonusStart = true;
                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.BonusWin });
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void OnExitBonusTransition()
        {
            try
            {
                _isStarting = false;
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void OnContinueBonus(GameStates previousState)
        {
            // The state before continuing decides whether the win display is refreshed and whether
            // exit is scheduled.
            this._previousState = previousState;
            Debug.Log("OnContinueBonus");
            _header = GameObject.FindGameObjectWithTag("Header");
            if (_header != null)
            {
                _header.SetActive(false);
            }

            // Reels are blocked only when the game model asks for it during the bonus.
            if (GameModel.BlockReelsInBonus)
            {
                BlockReelsSignal.Dispatch(true);   
            }

            _isStarting = true;
            // After ShowWinWithScatterInBonus the displayed win is left unchanged; from any other
            // state it shows the running FreeGameWin.
            if(_previousState != GameStates.ShowWinWithScatterInBonus)
            {
                WinUpdatedSignal.Dispatch(CreditAndWinModel.FreeGameWin);
            }
            
            _showScatterAndBonusPlane = false;
            // Only these two states schedule the exit; any other state leaves the bonus running.
            if(_previousState == GameStates.BonusFinishedWithWin || _previousState == GameStates.BonusFinished)
            {
                StartCoroutine(DelayedPrepareExitBonus(3f));
            }
        }

        private IEnumerator DelayedPrepareExitBonus(float time)
        {
            // The exit signal is sent once, three seconds after OnContinueBonus, regardless of
            // what happens in between.
            yield return new WaitForSeconds(time);

            PrepareBonusExitSignal.Dispatch();
        }

        private void OnFadeInFinished()
        {
            try
            {
                // Starting branch: the bonus begins in CanPlay, the transition screen is hidden
                // and the header stays hidden.
                if (_isStarting)
                {
                    StartBonusSignal.Dispatch();
                    ChangeGameStateSignal.Dispatch(GameStates.CanPlay);
                    _view.HideTransitionScreen();
                }
                else
                {
                    // Finishing branch: restores the stored header, ends the bonus and clears
                    // IsGratis before the win check below.
                    if(_header != null)
                    {
                        _header.SetActive(true);
                    }
                    FinishBonusSignal.Dispatch();
                    CreditAndWinModel.IsGratis = false;
                    // A positive SumWin or FreeGameWin leads to the regular-win display. Example:
                    // SumWin 0 and FreeGameWin 40 shows the win, while both at 0 go to can-play.
                    if (CreditAndWinModel.SumWin > 0  || CreditAndWinModel.FreeGameWin > 0)
                    {
                        ChangeGameStateSignal.Dispatch(GameStates.ShowRegularWin);
                    }
                    else
                    {
                        ChangeStateToCanPlaySignal.Dispatch();
                    }

                    // The preview and frame found in Start are hidden; any that were not found are
                    // skipped.
                    if (_specialSymbolPreview != null)
                    {
                        _specialSymbolPreview.SetActive(false);
                    }

                    if (_spreadSymbolFrame != null)
                    {
                        _spreadSymbolFrame.SetActive(false);
                    }

                    // The info line and double-up message are restored just before the transition
                    // screen is hidden.
                    ShowInfoLineSignal.Dispatch();
                    ShowDoubleUpInfoMessageSignal.Dispatch();
                    _view.HideTransitionScreen();
                }
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
