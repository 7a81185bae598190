/*
 * Runs the bonus intro and exit for the HotStars view in response to game signals. A bonus start,
 * from StartBonusTransitionSignal or ContinueBonusSignal, goes through SetupBonus. SetupBonus
 * zeroes the symbol-id columns that hold scatter positions, creates phoenix objects and arms a
 * per-frame countdown in Update, which shows congratulations and then the masks. Leaving the bonus
 * clears the bonus flags in CreditAndWinModel, then either hands over to win display or returns to
 * CanPlay. The _recall flag is set by a continued bonus and cleared by each pull, and
 * OnSpreadFinished uses it to decide whether wins are shown or play resumes.
 */
namespace Assets.Scripts._Views.Mediators.Core
{
  using System;

  using Assets.Scripts._Controllers.Signals;
  using Assets.Scripts._Models;
  using Assets.Scripts._Views.UIs.Core;
  using Assets.Scripts.Dtos;
  using Assets.Scripts.Enums;
  using Assets.Scripts.GameStates;
  using Assets.Scripts.Utilities;

  using UnityEngine;

  using strange.extensions.mediation.impl;

  public class HotStarsUIMediator : Mediator 
  {
    /// <summary>
    /// Length of the bonus-start countdown in seconds, since Update subtracts Time.deltaTime from
    /// it; congratulations start once 1.5 s of it have passed.
    /// </summary>
    private const float BonusStartDelay = 3;

    /// <summary>
    /// True after a continued bonus and false after each pull; passed to CreatePhoenix and checked
    /// in OnSpreadFinished to skip win display.
    /// </summary>
    private bool _recall;

    private HotStarsUI _view;


    /// <summary>
    /// Arms the countdown in Update; SetupBonus sets it and Update clears it when the countdown
    /// expires.
    /// </summary>
    private bool _delayedBonusStart;

    /// <summary>
    /// Seconds left in the current countdown; it is reset to BonusStartDelay only when it runs out,
    /// not when a new bonus starts.
    /// </summary>
    private float _bonusStartDelay = BonusStartDelay;

    [Inject]
    public ChangeGameStateSignal ChangeGameStateSignal { get; set; }

    [Inject]
    public StartBonusTransitionSignal StartBonusTransitionSignal { get; set; }

    [Inject]
    public ExitBonusTransitionSignal ExitBonusTransitionSignal { get; set; }

    [Inject]
    public GameModel GameModel { get; set; }

    [Inject]
    public ShowInfoLineSignal ShowInfoLineSignal { get; set; }

    [Inject]
    public ShowDoubleUpInfoMessageSignal ShowDoubleUpInfoMessageSignal { get; set; }

    [Inject]
    public CreditAndWinModel CreditAndWinModel { get; set; }

    [Inject]
    public PlaySoundSignal PlaySoundSignal { get; set; }

    [Inject]
    public IUnityLogger UnityLogger { get; set; }

    [Inject]
    public EndGameSignal EndGameSignal { get; set; }

    [Inject]
    public ShowInfoLineMessageSignal ShowInfoLineMessageSignal { get; set; }

    [Inject]
    public HidePegasusSignal HidePegasusSignal { get; set; }

    [Inject]
    public ChangeStateToShowWinSignal ChangeStateToShowWinSignal { get; set; }

    [Inject]
    public CleanupSignal CleanupSignal { get; set; }

    [Inject]
    public GameStateChangedSignal GameStateChangedSignal { get; set; }

    [Inject]
    public ContinueShowWinSignal ContinueShowWinSignal { get; set; }

    [Inject]
    public UpdateFixedMatrixSignal UpdateFixedMatrixSignal { get; set; }

    [Inject]
    public ResetMuteStopSoundsSignal ResetMuteStopSoundsSignal { get; set; }

    [Inject]
    public ContinueBonusSignal ContinueBonusSignal { get; set; }

    [Inject]
    public PullSignal PullSignal { get; set; }

    [Inject]
    public HotStarsUI View
    {
      set { this._view = value; }
    }

    public override void OnRegister()
    {
      // An exception here stops the remaining listeners from being added; it is only logged.
      try
      {
        this._view.Initialize();
        this._view.SpreadFinishedSignal.AddListener(OnSpreadFinished);
        this.PullSignal.AddListener(this.OnPull);
        this.ContinueBonusSignal.AddListener(this.OnContinueBonus);
        this.StartBonusTransitionSignal.AddListener(OnStartBonusTransition);
        this.ExitBonusTransitionSignal.AddListener(OnExitBonusTransition);
        this.GameStateChangedSignal.AddListener(OnGameStateChanged);
      }
      catch (Exception ex)
      {
        this.UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
      }
    }

    public override void OnRemove()
    {
      try
      {
        this._view.SpreadFinishedSignal.RemoveListener(OnSpreadFinished);
        this.PullSignal.RemoveListener(this.OnPull);
        this.ContinueBonusSignal.RemoveListener(this.OnContinueBonus);
        this.StartBonusTransitionSignal.RemoveListener(OnStartBonusTransition);
        this.ExitBonusTransitionSignal.RemoveListener(OnExitBonusTransition);
        this.GameStateChangedSignal.RemoveListener(OnGameStateChanged);
      }
      catch (Exception ex)
      {
        this.UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
      }
    }

    private void OnPull()
    {
      Debug.Log("--- recall false");
      this._recall = false;
    }

    private void OnGameStateChanged(IState state)
    {
      // Win-display states hide the masks; every other state shows the phoenix and the masks
      // again.
      if (state.GameStateType == GameStates.ShowRegularWin ||
          state.GameStateType == GameStates.ShowWinInBonus ||
          state.GameStateType == GameStates.ShowWinWithBonusInBonus ||
          state.GameStateType == GameStates.BonusFinishedWithWin)
      {
        this._view.HideMasks();
      }
      else
      {
        this._view.ShowPhoenix();
        this._view.ShowMasks();
      }
    } 

    private void OnContinueBonus(GameStates state)
    {
     
        Debug.Log("--- recall true");
        // Set before SetupBonus so CreatePhoenix receives true for a continued bonus.
        this._recall = true;
        SetupBonus();
      

    }

    private void OnStartBonusTransition()
    {
      SetupBonus();
    }

    private void SetupBonus()
    {
      try
      {
        // Cleanup is dispatched before anything is built. The countdown flag is set this early, so
        // Update starts counting even if a later step throws.
        this.CleanupSignal.Dispatch();
        this._delayedBonusStart = true;
      
        this.PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.PegasusBonus });
        this.HidePegasusSignal.Dispatch();

        for (int i = 0; i < this.CreditAndWinModel.ScatterPositions.Length; i++)
        {
          // Entries equal to 255 are skipped. For any other entry the column is the position
          // modulo 5, so position 7 gives column 2. Rows 0 to 2 of that column are then set to
          // symbol id 0, both in the model and through UpdateFixedMatrixSignal.
          if (this.CreditAndWinModel.ScatterPositions[i] != 255)
          {
            this._view.CreatePhoenix(this.GameModel.SymbolMatrix, CreditAndWinModel.ScatterPositions[i], this._recall);
            int col = this.CreditAndWinModel.ScatterPositions[i]%5;
            this.GameModel.SymbolIdsMatix[0, col] = 0;
            this.GameModel.SymbolIdsMatix[1, col] = 0;
            this.GameModel.SymbolIdsMatix[2, col] = 0;
            this.UpdateFixedMatrixSignal.Dispatch(0, col, 0);
            this.UpdateFixedMatrixSignal.Dispatch(1, col, 0);
            this.UpdateFixedMatrixSignal.Dispatch(2, col, 0);
          }
        }

        this.ShowInfoLineMessageSignal.Dispatch(
          SmartLocalization.LanguageManager.Instance.GetTextValue(Strings.PegasusInfo));
      }
      catch (Exception ex)
      {
        this.UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
      }
    }

    private void OnExitBonusTransition()
    {
      try
      {
        this.ResetMuteStopSoundsSignal.Dispatch();
        this.HidePegasusSignal.Dispatch();
        this._view.HideMasks();

        this.CreditAndWinModel.IsGratis = false;
        this.CreditAndWinModel.IsBonus = false;
     

        // PreviousGameState is set before each dispatch, so it already holds the bonus outcome
        // when the signal goes out. A positive FreeGameWin leads to win display; otherwise play
        // returns to CanPlay and the game ends.
        if (this.CreditAndWinModel.FreeGameWin > 0)
        {
          this.GameModel.PreviousGameState = GameStates.BonusFinishedWithWin;
          this.ChangeStateToShowWinSignal.Dispatch();
        }
        else
        {
          
            this.GameModel.PreviousGameState = GameStates.BonusFinished;
            this.ChangeGameStateSignal.Dispatch(GameStates.CanPlay);
            this.EndGameSignal.Dispatch();
          
        }

        // Runs after either branch, once the state change has been dispatched.
        this.CleanupSignal.Dispatch();
        this._view.ClearPhoenix();
      }
      catch (Exception ex)
      {
        this.UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
      }
    }

    private void OnSpreadFinished()
    {
      try
      {
        // Wins are shown only after a spread that was not recalled. A recalled bonus, or a zero
        // SumWin, cleans up and returns to CanPlay instead.
        if (this.CreditAndWinModel.SumWin > 0 && !_recall)
        {
          this.ContinueShowWinSignal.Dispatch();
        }
        else
        {
          this.CleanupSignal.Dispatch();
          this.ChangeGameStateSignal.Dispatch(GameStates.CanPlay);
        }
      }
      catch (Exception ex)
      {
        this.UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
      }
    }

    /// <summary>
    /// Unity calls this each frame. With the 3 s delay, ShowCongrats is called on every frame once
    /// less than 1.5 s remain, until the timer drops below zero. On that frame the masks are shown,
    /// the timer is reset to 3 and the flag is cleared, so that frame skips ShowCongrats.
    /// </summary>
    private void Update()
    {
      if (this._delayedBonusStart)
      {
        this._bonusStartDelay -= Time.deltaTime;

        if (this._bonusStartDelay < 0)
        {
          try
          {
            this._bonusStartDelay = BonusStartDelay;
            this._view.ShowMasks();

            this._delayedBonusStart = false;
          }
          catch (Exception ex)
          {
            this.UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
          }
        }

        if (this._bonusStartDelay < BonusStartDelay - 1.5f)
        {
          this._view.ShowCongrats();
        }
      }
    }
  }
}
