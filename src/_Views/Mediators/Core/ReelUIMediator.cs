/*
 * Connects the reel view to the game's signals and models for each spin. OnPull starts the reels
 * and an idle timer, OnApproved loads the result symbols, winnings and per-reel stop sounds and
 * lets the reels stop, and each stopped reel plays its sounds. When all reels stop, the game moves
 * to the model's next state and the behaviour signals cached by OnGameStateChanged run, both
 * delayed after a jackpot. Per-reel mute flags and a fixed-symbol matrix survive between bonus
 * spins and shape the stop sounds. Win amounts, scatter picks, bonus mode and cleanup are passed
 * to the view with per-game exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;
using Assets.Scripts.Helpers;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Utilities;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Core
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    /// <summary>
    /// Mediator between ReelUI and the rest of the game; most handlers wrap their body in try/catch
    /// and log any exception through UnityLogger instead of letting it reach the dispatching
    /// signal.
    /// </summary>
    public class ReelUIMediator : strange.extensions.mediation.impl.Mediator
    {
        /// <summary>
        /// Seconds the all-reels-stopped follow-up waits after a jackpot win; Update counts
        /// _delayedReelsStoppedTime down from this value with Time.deltaTime and restores it
        /// afterwards.
        /// </summary>
        private const float DelayedReelsStoppedTime = 10f;
        #region Injections

        [Inject]
        public PullSignal PullSignal { get; set; }
        [Inject]
        public StopWheelsSignal StopWheelsSignal { get; set; }
        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }
        [Inject]
        public StopSoundSignal StopSoundSignal { get; set; }
        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public ShowWinningInfoSignal ShowWinningInfoSignal { get; set; }
        [Inject]
        public ShowDoubleUpInfoMessageSignal ShowDoubleUpInfoMessageSignal { get; set; }
        [Inject]
        public ChangeGameStateSignal ChangeGameStateSignal { get; set; }
        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }
        [Inject]
        public ApprovedSignal ApprovedSignal { get; set; }
        [Inject]
        public GameModel GameModel { get; set; }
        [Inject]
        public MatrixModel MatrixModel { get; set; }
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }
        [Inject]
        public CleanupSignal CleanupSignal { get; set; }
        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }
        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }
        [Inject]
        public StartBonusSignal StartBonusSignal { get; set; }
        [Inject]
        public FinishBonusSignal FinishBonusSignal { get; set; }
        [Inject]
        public MoveCameraToBottomSignal MoveCameraToBottomSignal { get; set; }
        [Inject]
        public HideLineSignal HideLineSignal { get; set; }
        [Inject]
        public HidePegasusSignal HidePegasusSignal { get; set; }
        [Inject]
        public SwitchSpecialLinesSignal SwitchSpecialLinesSignal { get; set; }
        [Inject]
        public ForceAllReelsStoppedSignal ForceAllReelsStoppedSignal { get; set; }
        [Inject]
        public ShowWaitPopupSignal ShowWaitPopupSignal { get; set; }
        [Inject]
        public StartJackpotSignal StartJackpotSignal { get; set; }
        [Inject]
        public ShowJackpotWinSignal ShowJackpotWinSignal { get; set; }
        [Inject]
        public ShowScatterPopupSignal ShowScatterPopupSignal { get; set; }
        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }
        [Inject]
        public BlockReelsSignal BlockReelsSignal { get; set;  }
        [Inject]
        public PrepareWildWestSignal PrepareWildWestSignal { get; set; }
        [Inject]
        public StartApplicationSignal StartApplicationSignal { get; set;  }
        [Inject]
        public ContinueAutoPlay ContinueAutoPlay { get; set; }
        [Inject]
        public ContinueShowWinSignal ContinueShowWinSignal { get; set; }
        [Inject]
        public UpdateFixedMatrixSignal UpdateFixedMatrixSignal { get; set; }
        [Inject]
        public ResetMuteStopSoundsSignal ResetMuteStopSoundsSignal { get; set; }
        [Inject]
        public UsersStopedReels UsersStopedReels { get; set; }
        [Inject]
        public UpdateSymbolMatrixSignal UpdateSymbolMatrixSignal { get; set; }
        [Inject]
        public SetUpScatterSignal SetUpScatterSignal { get; set; }
        [Inject]
        public SendPickedScatterSignal SendPickedScatterSignal { get; set; }
        [Inject]
        public UpdateWinCounterSignal UpdateWinCounterSignal { get; set; }

        /// <summary>
        /// Only a setter: the injected view is kept in _view, which every handler works through.
        /// </summary>
        [Inject]
        public ReelUI View
        {
            set
            {
                _view = value;
            }
        }
        #endregion

        #region CLASS FIELDS

        private ReelUI _view;
        /// <summary>
        /// Set by OnAllReelsStopped on a jackpot; while true, Update counts down and then runs the
        /// deferred state change and behaviour.
        /// </summary>
        private bool _delayedReelsStoppedBehavior;
        private float _delayedReelsStoppedTime;
        /// <summary>
        /// Regular stop sound per reel index, rebuilt each spin by CalculateReelStopSound and read
        /// by OnReelStopped; muted reels hold NoSound.
        /// </summary>
        private List<SoundTypes> _reelStopSound;
        /// <summary>
        /// Per-reel mute flag for the regular stop sound; set for a column by OnUpdateFixedMatrix
        /// and cleared by ClearFixedMatrix and OnResetMuteStopSounds.
        /// </summary>
        private List<bool> _reelStopMute;
        /// <summary>
        /// Extra stop sound per reel, NoSound unless the reel was picked for the bonus or scatter
        /// sound.
        /// </summary>
        private List<SoundTypes> _reelStopWithSpecialSymbolsSound;
        /// <summary>
        /// Indexes of reels showing at least one scatter or bonus symbol in the result, in
        /// ascending order, filled by SetScatterAndBonusReelNumbers.
        /// </summary>
        private List<int> _reelNumbersForScatters;
        private List<int> _reelNumbersForBonus;
        private bool _winningSoundPlayed;
        /// <summary>
        /// Rows by reels (3 by 5) of symbol ids fixed in place; cells not set by
        /// OnUpdateFixedMatrix hold 255.
        /// </summary>
        private int[,] _fixedSymbolMatrix;
        private bool _cleanUpArrived;
        /// <summary>
        /// Behaviour signals taken from the current game state in OnGameStateChanged; they can be
        /// null, and Update, OnAllReelsStopped, OnAllWinningsShown and OnScatterPicked check for
        /// that before dispatching.
        /// </summary>
        private Signal _allReelsStoppedBehavior;
        private Signal _allWinningsShownBehavior;
        private Signal _scatterClickedBehavior;
        /// <summary>
        /// True from OnApproved until the next OnPull; only while it is true does a user stop
        /// request force the reels to stop.
        /// </summary>
        private bool _reelsInMove;
        #endregion

        #region STRANGE LIFECYCLE METHODS

        /// <summary>
        /// Subscribes to game-wide signals only; the view's own signals and each reel's signals are
        /// subscribed later in OnStartApplication, once the view has been set up.
        /// </summary>
        public override void OnRegister()
        {
            try
            {
                _delayedReelsStoppedTime = DelayedReelsStoppedTime;
                PullSignal.AddListener(OnPull);
                ResetMuteStopSoundsSignal.AddListener(OnResetMuteStopSounds);
                StopWheelsSignal.AddListener(OnStopAllWheels);
                ApprovedSignal.AddListener(OnApproved);
                CleanupSignal.AddListener(OnCleanup);
                StartBonusSignal.AddListener(OnStartBonus);
                FinishBonusSignal.AddListener(OnFinishBonus);
                GameStateChangedSignal.AddListener(OnGameStateChanged);
                HidePegasusSignal.AddListener(OnHidePegasus);
                SwitchSpecialLinesSignal.AddListener(OnSwitchSpecialLines);
                ForceAllReelsStoppedSignal.AddListener(OnForceAllReelsStopped);
                BlockReelsSignal.AddListener(OnBlockReels);
                PrepareWildWestSignal.AddListener(OnPrepareWildWest);
                StartApplicationSignal.AddListener(OnStartApplication);
                ContinueShowWinSignal.AddListener(OnContinueShowWin);
                UpdateFixedMatrixSignal.AddListener(OnUpdateFixedMatrix);
                UsersStopedReels.AddListener(OnUsersStopedReels);
                UpdateSymbolMatrixSignal.AddListener(OnUpdateSymbolMatrix);
                SetUpScatterSignal.AddListener(OnSetUpScatter);
                
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Unsubscribes both the game signals and the view and reel signals added in
        /// OnStartApplication; everything sits in one try, so an exception on one removal skips the
        /// removals after it.
        /// </summary>
        public override void OnRemove()
        {
            //Signals
            try
            {
                PullSignal.RemoveListener(OnPull);
                StopWheelsSignal.RemoveListener(OnStopAllWheels);
                ResetMuteStopSoundsSignal.RemoveListener(OnResetMuteStopSounds);
                ApprovedSignal.RemoveListener(OnApproved);
                CleanupSignal.RemoveListener(OnCleanup);
                StartBonusSignal.RemoveListener(OnStartBonus);
                FinishBonusSignal.RemoveListener(OnFinishBonus);
                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
                HidePegasusSignal.RemoveListener(OnHidePegasus);
                SwitchSpecialLinesSignal.RemoveListener(OnSwitchSpecialLines);
                ForceAllReelsStoppedSignal.RemoveListener(OnForceAllReelsStopped);
                BlockReelsSignal.RemoveListener(OnBlockReels);
                PrepareWildWestSignal.RemoveListener(OnPrepareWildWest);
                StartApplicationSignal.RemoveListener(OnStartApplication);
                ContinueShowWinSignal.RemoveListener(OnContinueShowWin);
                UpdateFixedMatrixSignal.RemoveListener(OnUpdateFixedMatrix);
                _view.WinningShownSignal.RemoveListener(OnWinningShown);
                _view.AllReelsStoppedSignal.RemoveListener(OnAllReelsStopped);
                _view.AllWinningsShownSignal.RemoveListener(OnAllWinningsShown);
                _view.ScatterPickedSignal.RemoveListener(OnScatterPicked);
                _view.ScatterStartedSignal.RemoveListener(OnScatterStarted);
                UsersStopedReels.RemoveListener(OnUsersStopedReels);
                UpdateSymbolMatrixSignal.RemoveListener(OnUpdateSymbolMatrix);
                SetUpScatterSignal.RemoveListener(OnSetUpScatter);

                foreach (var reel in _view.WheelsScripts)
                {
                    reel.ReelStoppedSignal.RemoveListener(OnReelStopped);
                    reel.ReelNotStoppedSignal.RemoveListener(OnReelNotStopped);
                    reel.MaximumReelTurns.RemoveListener(OnMaximumReelsTurn);
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }
        #endregion

        #region APP LIFECYCLE

        /// <summary>
        /// Sets up per-reel state on application start. The view is initialized with the game's
        /// no-win matrix only when not in recall; during recall it is not initialized here.
        /// </summary>
        private void OnStartApplication(InitializationDto dto)
        {
            try
            {
                // The mute list is created empty before ClearFixedMatrix, so the reset loop there
                // runs over nothing; its entries are added below, one per reel.
                _reelStopMute = new List<bool>();
                ClearFixedMatrix();
                if (!GameModel.IsRecall)
                {
                    _view.Initialize(MatrixModel.NoWinMatrices[dto.GameId]);                                 
                }
                _view.WinningShownSignal.AddListener(OnWinningShown);
                _view.AllReelsStoppedSignal.AddListener(OnAllReelsStopped);
                _view.AllWinningsShownSignal.AddListener(OnAllWinningsShown);
                _view.ScatterPickedSignal.AddListener(OnScatterPicked);
                _view.ScatterStartedSignal.AddListener(OnScatterStarted);

                // All three per-reel lists get one entry per reel in the view, so OnReelStopped
                // and OnUpdateFixedMatrix can index them by reel id before the first
                // CalculateReelStopSound.
                _reelStopSound = new List<SoundTypes>();
                _reelStopWithSpecialSymbolsSound = new List<SoundTypes>();
                foreach (var reel in _view.WheelsScripts)
                {
                    _reelStopMute.Add(false);
                    _reelStopSound.Add(SoundTypes.ReelStop0);
                    _reelStopWithSpecialSymbolsSound.Add(SoundTypes.NoSound);
                    reel.ReelStoppedSignal.AddListener(OnReelStopped);
                    reel.ReelNotStoppedSignal.AddListener(OnReelNotStopped);
                    reel.MaximumReelTurns.AddListener(OnMaximumReelsTurn);
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }


        /// <summary>
        /// Called at start and on each non-bonus pull, so fixed symbols and muted reels carry over
        /// only between bonus spins.
        /// </summary>
        private void ClearFixedMatrix()
        {
            try
            {
                for (int index = 0; index < _reelStopMute.Count; index++)
                {
                    _reelStopMute[index] = false;
                }
                _fixedSymbolMatrix = new int[3, 5];
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        _fixedSymbolMatrix[i, j] = 255;
                    }
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Records a symbol fixed at row and column: that column's reel loses its regular stop
        /// sound on following spins, and the id is kept so SetScatterAndBonusReelNumbers does not
        /// count a bonus symbol already fixed in that cell.
        /// </summary>
        public void OnUpdateFixedMatrix(int row, int column, int symbolId)
        {
            try
            {
                _view.ResetFrames();
                // The count check skips muting before OnStartApplication has filled the list.
                if (_reelStopMute.Count > 0)
                {
                    _reelStopMute[column] = true;
                }
                if (_fixedSymbolMatrix.Length > 0)
                {
                    _fixedSymbolMatrix[row, column] = symbolId;
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }
        #endregion

        #region RUNTIME METHODS
        /// <summary>
        /// Seconds since OnPull while waiting for OnApproved; Update stops the reels on a no-win
        /// matrix once this reaches 60.
        /// </summary>
        private float idleTime = 0f;
        private bool _isIdleTime;

        private void OnPrepareWildWest()
        {
            try
            {
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Blocking fixes each reel whose ScatterPositions entry is 1 and leaves the others as they
        /// are; unblocking frees every reel. ScatterPositions is indexed by reel, so it needs at
        /// least as many entries as the view has reels.
        /// </summary>
        private void OnBlockReels(bool block)
        {
            for (int i = 0; i < _view.WheelsScripts.Length; i++)
            {
                var reel = _view.WheelsScripts[i];
                if (!block)
                {
                    reel.IsFixed = false;
                }
                else if (CreditAndWinModel.ScatterPositions[i] == 1)
                {
                    reel.IsFixed = true;
                }
            }        
        }

        private void Update()
        {
            // Idle timer: if 60 seconds pass after OnPull without OnApproved clearing _isIdleTime,
            // all reels are stopped on the no-win matrix and the timer is reset.
            if (_isIdleTime)
            {
                idleTime += Time.deltaTime;
                if (idleTime >= 60f)
                {
                    OnStopAllWheels();
                    idleTime = 0;
                    _isIdleTime = false;
                }
            }
            // Deferred end of a jackpot spin: after DelayedReelsStoppedTime seconds the state
            // change and behaviour that OnAllReelsStopped skipped run here, along with win
            // switching and, when the view wants bonus animation but has no lines, the bonus
            // animations.
            if (_delayedReelsStoppedBehavior)
            {
                _delayedReelsStoppedTime -= Time.deltaTime;
                if (_delayedReelsStoppedTime < 0)
                {
                    try
                    {
                        ChangeGameStateSignal.Dispatch(GameModel.NextGameState);
                        _view.StartSwitchingWinnings();
                        if (_view.PlayBonusAnimation)
                        {
                            if (_view.Lines == null || _view.Lines.Count == 0)
                            {
                                _view.StartBonusAnimations();
                            }
                        }
                        if (_allReelsStoppedBehavior != null)
                        {
                            _allReelsStoppedBehavior.Dispatch();
                        }
                        // Clearing the flag and restoring the timer makes the deferred step run
                        // once per jackpot.
                        _delayedReelsStoppedBehavior = false;
                        _delayedReelsStoppedTime = DelayedReelsStoppedTime;
                    }
                    catch (Exception exception)
                    {
                        UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Starts a spin. _reelsInMove is cleared so a user stop request is ignored until
        /// OnApproved has delivered the result.
        /// </summary>
        private void OnPull()
        {
            try
            {
                _isIdleTime = true;
                _reelsInMove = false;
                _cleanUpArrived = false;
                // During a bonus the fixed matrix and mute flags are kept, so symbols fixed on
                // earlier bonus spins still shape this spin's stop sounds.
                if (!CreditAndWinModel.IsBonus)
                {
                    ClearFixedMatrix();
                }
                _view.StartReels();
                _winningSoundPlayed = false;
                // Pairs with StopLogging in OnMaximumReelsTurn.
                UnityLogger.ContinueLogging();

                MoveCameraToBottomSignal.Dispatch();
                StartJackpotSignal.Dispatch();
                
                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.ClickOnStart });
                // The looping reel sound runs until OnAllReelsStopped stops it.
                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.ReelMove, Loop = true });

                HideLineSignal.Dispatch();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Sets the game's no-win matrix on the view and stops the reels, passing null to StopReel;
        /// reached from StopWheelsSignal and from the idle timeout in Update.
        /// </summary>
        private void OnStopAllWheels()
        {
            try
            {
                _view.SetMatrix(MatrixModel.NoWinMatrices[GameModel.GameId]);
                _view.StopReel(null);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Receives the approved spin result and lets the reels stop on it. Stop sounds must be
        /// chosen before any reel can stop, because OnReelStopped reads the lists
        /// CalculateReelStopSound builds.
        /// </summary>
        private void OnApproved(bool forceStop)
        {
            try
            {
                // Scatter positions go to the view only for a scatter win and only for game ids
                // outside this list; OnSetUpScatter uses the same list.
                if (CreditAndWinModel.ScatterWin > 0)
                {
                    if (GameModel.GameId != 10 && GameModel.GameId != 7 && GameModel.GameId != 8 && GameModel.GameId != 9 && GameModel.GameId != 12 &&
                        GameModel.GameId != 23 && GameModel.GameId != 14 && GameModel.GameId != 18)
                    {
                        _view.SetScatters(CreditAndWinModel.ScatterPositions, CreditAndWinModel.ScatterMultipliers, CreditAndWinModel.ScatterMultiplier);
                    }
                }
                // The result has arrived, so the idle timeout in Update is cancelled and user stop
                // requests are allowed from now on.
                idleTime = 0;
                _isIdleTime = false;
                _reelsInMove = true;
                CalculateReelStopSound();
                _view.SetSymbols(GameModel.SymbolIdsMatix);
                _view.SetWinnings(GameModel.WinningSymbolPositionsPerLine, GameModel.WinningLines);
                // forceStop stops the reels at once; otherwise the view is flagged to begin its
                // normal stopping sequence.
                if (forceStop)
                {
                    Debug.Log("OnApproved ForceStopReels");
                    _view.ForceStopReels();
                }
                else
                {
                    _view.BeginStoppingReels = true;
                }
                _view.Jackpot = GameModel.Jackpot;
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Runs the current state's all-winnings-shown behaviour directly, without
        /// OnAllWinningsShown's error check, scatter cleanup or autoplay continuation.
        /// </summary>
        private void OnForceAllReelsStopped()
        {
            try
            {
                _allWinningsShownBehavior.Dispatch();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Restarts the win presentation with the winnings already set on the view;
        /// OnSwitchSpecialLines does the same after swapping in the special lines.
        /// </summary>
        private void OnContinueShowWin()
        {
            try
            {
                _view.AllWinningsShown = false;
                _view.IsWin = true;
                _view.ResetFrames();
                _view.StartSwitchingWinnings();
                _view.FillWinningSymbols();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        private void OnSwitchSpecialLines()
        {
            try
            {
                _view.AllWinningsShown = false;
                _view.IsWin = true;
                _view.ResetFrames();
                _view.SetWinnings(GameModel.WinningSpecialSymbolPositionsPerLine, GameModel.WinningSpecialLines);
                _view.StartSwitchingWinnings();
                _view.FillWinningSymbols();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Plays two sounds for each stopped reel: its chosen regular stop sound and its
        /// special-symbol sound, which is NoSound unless CalculateReelStopSound picked this reel.
        /// Pan is the reel id passed through Remap with the ranges 0 to 4 and -1 to 1.
        /// </summary>
        private void OnReelStopped(int reelId)
        {
            try
            {
                SoundDto soundDto;
                soundDto = new SoundDto { SoundType = _reelStopSound[reelId], Pan = ((float)reelId).Remap(0f, 4f, -1f, 1f) };
                PlaySoundSignal.Dispatch(soundDto);
                soundDto = new SoundDto { SoundType = _reelStopWithSpecialSymbolsSound[reelId], Pan = ((float)reelId).Remap(0f, 4f, -1f, 1f) };
                PlaySoundSignal.Dispatch(soundDto);
                // In game 15, while the next state is a bonus-in-bonus state, reel 4 also plays
                // the scatter-in-reel sound.
                if (GameModel.NextGameState == GameStates.ShowWinWithBonusInBonus || GameModel.NextGameState == GameStates.ShowBonusInBonus)
                {
                    if (GameModel.GameId == 15)
                    {
                        if (reelId == 4)
                        {
                            soundDto = new SoundDto { SoundType = SoundTypes.ScatterSymbolInReel, Pan = ((float)reelId).Remap(0f, 4f, -1f, 1f) };
                            PlaySoundSignal.Dispatch(soundDto);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Builds the stop sounds for the coming spin from the result matrix. Bonus reels get the
        /// special sound in a bonus without scatter win, when fewer reels carry scatters than bonus
        /// symbols, or on a tie where the first bonus reel is not after the first scatter reel;
        /// otherwise scatter reels do, since failing the first test already means scatter reels are
        /// at least as many. Example: bonus on reels 1 and 3 and a scatter on reel 4 gives counts 1
        /// and 2, so bonus wins.
        /// </summary>
        private void CalculateReelStopSound()
        {
            SetScatterAndBonusReelNumbers();
            List<int> numbersToUse = new List<int>();
            var specialSound = SoundTypes.BonusSymbolInReel;
            if ((CreditAndWinModel.IsBonus && CreditAndWinModel.ScatterWin == 0) ||
                 _reelNumbersForScatters.Count < _reelNumbersForBonus.Count || 
                (_reelNumbersForScatters.Count == _reelNumbersForBonus.Count && 
                 _reelNumbersForBonus.Count > 0 && _reelNumbersForBonus[0] <= _reelNumbersForScatters[0]))
            {
                numbersToUse = _reelNumbersForBonus;
            }
            else if (CreditAndWinModel.ScatterWin > 0 || _reelNumbersForScatters.Count >= _reelNumbersForBonus.Count)
            {
                specialSound = SoundTypes.ScatterSymbolInReel;
                numbersToUse = _reelNumbersForScatters;
            }

            _reelStopSound = new List<SoundTypes>();
            _reelStopWithSpecialSymbolsSound = new List<SoundTypes>();
            List<int> usedRandoms = new List<int>();
            // Each reel gets a different random ReelStop0 to ReelStop8 sound, since Random.Range
            // with int bounds excludes 9 and repeats are redrawn; a muted reel gets NoSound
            // instead, and every special sound starts as NoSound.
            for (int index = 0; index < _view.WheelsScripts.Length; index++)
            {
                int random = UnityEngine.Random.Range(0, 9);
                while (usedRandoms.Contains(random))
                {
                    random = UnityEngine.Random.Range(0, 9);
                }
                usedRandoms.Add(random);
                var randomSound = (SoundTypes)Enum.Parse(typeof(SoundTypes), "ReelStop" + random);
                
                if (_reelStopMute[index])
                {
                    _reelStopSound.Add(SoundTypes.NoSound);
                }
                else
                {
                    _reelStopSound.Add(randomSound);
                }

                _reelStopWithSpecialSymbolsSound.Add(SoundTypes.NoSound);
            }
            // The special sound is placed only when the first special reel is 0, 1 or 2. With
            // three or more special reels all get it; with fewer, later reels get it only up to
            // reel 3. Example: bonus reels 0, 2, 4 marks all three; reels 1, 4 marks only reel 1;
            // reels 3, 4 marks none.
            if (numbersToUse.Count > 0 && numbersToUse[0] < 3)
            {
                _reelStopWithSpecialSymbolsSound[numbersToUse[0]] = specialSound;
                if (numbersToUse.Count >= 3)
                {
                    for (int index = 1; index < numbersToUse.Count; index++)
                    {
                        _reelStopWithSpecialSymbolsSound[numbersToUse[index]] = specialSound;
                    }
                }
                else
                {
                    for (int index = 1; index < numbersToUse.Count; index++)
                    {
                        if (numbersToUse[index] <= 3)
                        {
                            _reelStopWithSpecialSymbolsSound[numbersToUse[index]] = specialSound;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans the 3 rows of each reel in GameModel.SymbolIdsMatix, indexed by row then reel, and
        /// adds each reel index at most once per list. A bonus cell counts only when the fixed
        /// matrix does not hold that same id in that cell; scatter cells count without that check.
        /// </summary>
        private void SetScatterAndBonusReelNumbers()
        {
            _reelNumbersForBonus = new List<int>();
            _reelNumbersForScatters = new List<int>();
            for (int index = 0; index < _view.WheelsScripts.Length; index++)
            {
                var addedReelBonus = false;
                var addedReelScatter = false;
                for (int index2 = 0; index2 < 3; index2++)
                {
                    if (GameModel.SymbolIdsMatix[index2, index] == _view.BonusSymbolId && !addedReelBonus && _fixedSymbolMatrix[index2, index] != GameModel.SymbolIdsMatix[index2, index])
                    {
                        _reelNumbersForBonus.Add(index);                                        
                        addedReelBonus = true;
                    }

                    if (GameModel.SymbolIdsMatix[index2, index] == _view.ScatterSymbolId)
                    {
                        if (!addedReelScatter)
                        {
                            _reelNumbersForScatters.Add(index);
                            addedReelScatter = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A reel reporting it has not stopped shows the wait popup; OnMaximumReelsTurn and
        /// OnAllReelsStopped hide it again.
        /// </summary>
        private void OnReelNotStopped()
        {
            try
            {
                ShowWaitPopupSignal.Dispatch(true);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Hides the wait popup, pauses logging until the next OnPull and sets the no-win matrix on
        /// the view.
        /// </summary>
        private void OnMaximumReelsTurn()
        {
            try
            {
                UnityLogger.StopLogging();
                ShowWaitPopupSignal.Dispatch(false);
                _view.SetMatrix(MatrixModel.NoWinMatrices[GameModel.GameId]);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Handles the end of reel movement. The win counter is updated first, even when the game
        /// is in error or aborted, both of which end the handler right after.
        /// </summary>
        private void OnAllReelsStopped(GameObject[,] symbolMatix)
        {
            try
            {
                Debug.Log("OnAllReelsStopped ");
                UpdateWinCounterSignal.Dispatch(GameModel.WinCounterValue);
                if (GameModel.IsInError)
                {
                    return;
                }
                if (GameModel.IsAborted)
                {
                    return;
                }
                ShowWaitPopupSignal.Dispatch(false);
                StopSoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.ReelMove });
                GameModel.SymbolMatrix = symbolMatix;

                // Autoplay stops when the credit can no longer cover the total bet.
                if (CreditAndWinModel.CurrentCredit < CreditAndWinModel.TotalBet)
                {
                    StopAutoPlaySignal.Dispatch();
                }
                // With a jackpot, the jackpot win is shown and the state change plus the
                // all-reels-stopped behaviour wait DelayedReelsStoppedTime seconds in Update;
                // otherwise they run here at once.
                if (GameModel.Jackpot != JackpotTypeEnum.None)
                {
                    ShowJackpotWinSignal.Dispatch((int) GameModel.Jackpot, 100f);
                    _delayedReelsStoppedBehavior = true;
                    _delayedReelsStoppedTime = DelayedReelsStoppedTime;
                }
                else
                {
                    // For Alpinist heading to ShowWinWithScatter without a line win, frames are
                    // reset before the game-specific animation starts.
                    if (!_view.IsWin && GameModel.GameId == GameIds.Alpinist && GameModel.NextGameState == GameStates.ShowWinWithScatter)
                    {                        
                        _view.ResetFrames();
                    }
                    if (GameModel.GameId == 15 || (GameModel.GameId == GameIds.Alpinist && GameModel.NextGameState == GameStates.ShowWinWithScatter))
                    {
                        _view.StartSpecificAnimation();
                    }
                    ChangeGameStateSignal.Dispatch(GameModel.NextGameState);
                    _view.IsInAutoPlay = GameModel.IsInAutoPlay;
            
                    if (_allReelsStoppedBehavior != null)
                    {
                        _allReelsStoppedBehavior.Dispatch();
                    }
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Called as each winning line is shown, with the line index and a symbol id; a symbol win
        /// sound is played only for a non-negative id.
        /// </summary>
        private void OnWinningShown(int winningIndex, int lastLineSymbolId)
        {
            try
            {
                // The win sound plays once per spin, since _winningSoundPlayed is reset only in
                // OnPull. The sound name is built from the symbol id, so SoundTypes needs a
                // WinSymbol member for each id that can arrive here.
                if (!_view.AllWinningsShown && !_winningSoundPlayed)
                {
                    _winningSoundPlayed = true;
                    if (lastLineSymbolId >= 0)
                    {
                        PlaySoundSignal.Dispatch(new SoundDto { SoundType = (SoundTypes)Enum.Parse(typeof(SoundTypes), "WinSymbol" + lastLineSymbolId) });
                    }
                }

                // Line info is shown only in the listed win-showing states, or in CanPlay during a
                // bonus.
                if (GameModel.CurrentGameState == GameStates.ShowRegularWin ||
                    GameModel.CurrentGameState == GameStates.ShowWinInBonus ||
                    GameModel.CurrentGameState == GameStates.ShowSpreadWin ||
                    GameModel.CurrentGameState == GameStates.ShowWinBeforeSpread ||
                    GameModel.CurrentGameState == GameStates.ShowSpreadWinWithBonus ||
                    GameModel.CurrentGameState == GameStates.ShowWinWithScatter ||
                    GameModel.CurrentGameState == GameStates.ShowWinWithScatterAndBonus ||
                    GameModel.CurrentGameState == GameStates.ShowWinWithScatterAndBonusInBonus ||
                    GameModel.CurrentGameState == GameStates.ShowWinWithScatterInBonus ||
                    GameModel.CurrentGameState == GameStates.ShowWinWithBonus||
                    GameModel.CurrentGameState == GameStates.ShowWinWithBonusInBonus||
                    GameModel.CurrentGameState == GameStates.BonusFinishedWithWin||
                    GameModel.CurrentGameState == GameStates.BonusFinishedWithScatterWin||
                    GameModel.CurrentGameState == GameStates.BonusFinishedWithSpreadWin ||
                    GameModel.CurrentGameState == GameStates.BonusFinishedWithSpreadWinAndBonus ||
                    (GameModel.CurrentGameState == GameStates.CanPlay && GameModel.IsInBonus))
                {
                    ShowWinningInfoSignal.Dispatch(winningIndex);
                }
                // Once all winnings are shown outside autoplay, the double-up hint appears for
                // regular and in-bonus wins.
                if (_view.AllWinningsShown && !GameModel.IsInAutoPlay)
                {
                    if (GameModel.CurrentGameState == GameStates.ShowRegularWin ||
                        GameModel.CurrentGameState == GameStates.ShowWinInBonus)
                    {
                        ShowDoubleUpInfoMessageSignal.Dispatch();
                    }
                }
                int winningToDisplay;

                // Chooses the amount sent to WinUpdatedSignal: SumWin, or FreeGameWin in free
                // games. With both line and scatter wins outside free games only RegularWin is
                // shown, e.g. RegularWin 40 with ScatterWin 10 shows 40. In free games with both
                // wins, for game ids outside the list, the scatter part is removed: FreeGameWin
                // 120 minus ScatterWin 20 shows 100.
                winningToDisplay = !CreditAndWinModel.IsGratis ? CreditAndWinModel.SumWin : CreditAndWinModel.FreeGameWin;
                if (CreditAndWinModel.RegularWin > 0 && CreditAndWinModel.ScatterWin > 0 && !CreditAndWinModel.IsGratis)
                {
                    winningToDisplay = CreditAndWinModel.RegularWin;
                }
                if (CreditAndWinModel.RegularWin > 0 && CreditAndWinModel.ScatterWin > 0 && CreditAndWinModel.IsGratis &&
                    GameModel.GameId != 10 && GameModel.GameId != 8 && GameModel.GameId != 9 && GameModel.GameId != 12 && GameModel.GameId != 23)
                {
                    winningToDisplay = CreditAndWinModel.FreeGameWin - CreditAndWinModel.ScatterWin;
                }
                // Games 9 and 12 in free games, outside the spread and CanPlay states, show
                // FreeGameWin minus SpecialSumWin, overriding the choices above.
                if (GameModel.GameId == 9 || GameModel.GameId == 12)
                {
                    if (CreditAndWinModel.IsGratis && 
                        GameModel.CurrentGameState != GameStates.ShowSpreadWin && 
                        GameModel.CurrentGameState != GameStates.CanPlay && 
                        GameModel.CurrentGameState != GameStates.ShowSpreadWinWithBonus &&
                        GameModel.CurrentGameState != GameStates.BonusFinishedWithSpreadWin &&
                        GameModel.CurrentGameState != GameStates.BonusFinishedWithSpreadWinAndBonus)
                    {
                        winningToDisplay = CreditAndWinModel.FreeGameWin - CreditAndWinModel.SpecialSumWin;
                    }
                }
                if (GameModel.GameId == 15 || (GameModel.GameId == GameIds.Alpinist && GameModel.NextGameState == GameStates.ShowWinWithScatter))
                {
                    _view.StartSpecificAnimation();
                }
                // No win update is sent while cashing.
                if (GameModel.CurrentGameState != GameStates.Cashing)
                {
                    WinUpdatedSignal.Dispatch(winningToDisplay);
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// After the last winning is shown: stops on error, dispatches cleanup first for a scatter
        /// win, then the current state's behaviour, and finally ContinueAutoPlay.
        /// </summary>
        private void OnAllWinningsShown()
        {
            try
            {
                if (GameModel.IsInError)
                {
                    return;
                }

                if (_view.IsScatterWin)
                {
                    CleanupSignal.Dispatch();
                }

                if (_allWinningsShownBehavior != null)
                {
                    _allWinningsShownBehavior.Dispatch();
                }

                ContinueAutoPlay.Dispatch();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// After a scatter is picked the displayed win is refreshed, the state's scatter behaviour
        /// runs, the scatter popup shows outside a bonus, and the picked reel id is forwarded.
        /// </summary>
        private void OnScatterPicked(int reelID)
        {
            try
            {
                WinUpdatedSignal.Dispatch(CreditAndWinModel.IsGratis ? CreditAndWinModel.FreeGameWin : CreditAndWinModel.SumWin);

                if (_scatterClickedBehavior != null)
                {
                    _scatterClickedBehavior.Dispatch();
                }
                if (!CreditAndWinModel.IsBonus)
                {
                    ShowScatterPopupSignal.Dispatch();
                }
                SendPickedScatterSignal.Dispatch(reelID);
                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.ClickOnScatter });
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Caches the new state's behaviour signals for later reel and win events and pushes the
        /// state's display flags to the view; DontLoopWinnings is inverted into LoopWinnings.
        /// </summary>
        private void OnGameStateChanged(IState state)
        {
            _allReelsStoppedBehavior = state.AllReelsStoppedBehavior;
            _allWinningsShownBehavior = state.AllWinningsShownBehavior;
            _scatterClickedBehavior = state.ScatterClickedBehavior;
            _view.IsWin = state.IsWin;
            _view.PlayBonusAnimation = state.PlayBonusAnimation;
            _view.LoopWinnings = !state.DontLoopWinnings;
        }

        /// <summary>
        /// Puts the view into bonus mode by passing true to ChangeReelDirection and
        /// ChangeSymbolFrames and clearing scatters. For RingsMagic it dispatches FinishBonusSignal
        /// right away, which this mediator also listens to, so OnFinishBonus then switches the view
        /// back.
        /// </summary>
        private void OnStartBonus()
        {
            try
            {
                _view.ChangeReelDirection(true);
                _view.ChangeSymbolFrames(true);
                _view.ResetScatter();
                _view.ResetScatterGlow();
                if (GameModel.GameId == GameIds.RingsMagic)
                {
                    FinishBonusSignal.Dispatch();
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Undoes OnStartBonus by passing false, and also resets frames and symbols.
        /// </summary>
        private void OnFinishBonus()
        {
            try
            {
                _view.ChangeReelDirection(false);
                _view.ChangeSymbolFrames(false);
                _view.ResetScatter();
                _view.ResetScatterGlow();
                _view.ResetFrames();
                _view.ResetSymbols();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Clears every mute flag without touching the fixed matrix, so all reels play their
        /// regular stop sound from the next CalculateReelStopSound.
        /// </summary>
        private void OnResetMuteStopSounds()
        {
            try
            {
                for (int index = 0; index < _reelStopMute.Count; index++)
                {
                    _reelStopMute[index] = false;
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        private void OnHidePegasus()
        {
            try
            {
                _view.HideSymbol(0);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// The view is cleaned only in these state combinations; in any other state the request is
        /// ignored here. OnAllWinningsShown dispatches CleanupSignal itself after a scatter win,
        /// which also reaches this handler.
        /// </summary>
        private void OnCleanup()
        {
            try
            {
                if ((!CreditAndWinModel.IsGratis && GameModel.CurrentGameState == GameStates.CanPlay) ||
                    (CreditAndWinModel.IsGratis && GameModel.CurrentGameState == GameStates.ShowSpreadWin) ||
                    (CreditAndWinModel.IsGratis && GameModel.CurrentGameState == GameStates.ShowSpreadWinWithBonus) ||
                    (CreditAndWinModel.IsGratis && GameModel.CurrentGameState == GameStates.ShowWinWithBonusInBonus) ||
                    GameModel.CurrentGameState == GameStates.ShowWinWithBonus ||
                    (GameModel.PreviousGameState == GameStates.BonusFinishedWithWin && GameModel.CurrentGameState == GameStates.ShowRegularWin) || GameModel.NextGameState == GameStates.Cashing)
                {
                    _view.Cleanup();
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        private void OnScatterStarted()
        {
            try
            {
                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.Scatter });
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// A user stop request forces the reels only while the result is known, between OnApproved
        /// and the next OnPull.
        /// </summary>
        private void OnUsersStopedReels()
        {
            try
            {
                if (_reelsInMove)
                {
                    _view.ForceStopReels();
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }

        /// <summary>
        /// Copies the view's symbol objects into the model and sets the recall matrix on the view
        /// from the model's symbol ids.
        /// </summary>
        private void OnUpdateSymbolMatrix()
        {
            try
            {
                GameModel.SymbolMatrix = _view.SymbolMatix;
                _view.SetRecallMatrix(GameModel.SymbolIdsMatix);
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }
        /// <summary>
        /// Same scatter setup and game id list as in OnApproved, followed by StartScatter to begin
        /// the scatter presentation.
        /// </summary>
        private void OnSetUpScatter()
        {
            try
            {
                if (CreditAndWinModel.ScatterWin > 0)
                {                    
                    if (GameModel.GameId != 10 && GameModel.GameId != 7 && GameModel.GameId != 8 && GameModel.GameId != 9 && GameModel.GameId != 12 && GameModel.GameId != 23
                        && GameModel.GameId != 14 && GameModel.GameId != 18)
                    {                        
                        _view.SetScatters(CreditAndWinModel.ScatterPositions, CreditAndWinModel.ScatterMultipliers, CreditAndWinModel.ScatterMultiplier);
                        _view.StartScatter();
                    }
                }
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, exception.ToString());
            }
        }
        #endregion
    }
}
