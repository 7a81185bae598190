/*
 * Keeps the info line in step with game signals by showing localized messages or per-line win
 * details, or by hiding the line. Win details come from one of two sets of three GameModel lists.
 * _specialLines picks the set; SwitchSpecialLinesSignal sets it and each PullSignal clears it. The
 * message and win handlers do nothing while GameModel.IsInDoubleUp is true, and entering CanPlay
 * or Cashing hides the line.
 */
namespace Assets.Scripts._Views.Mediators.Core
{
  using System;

  using Assets.Scripts._Controllers.Signals;
  using Assets.Scripts._Models;
  using Assets.Scripts._Views.UIs.Core;
  using Assets.Scripts.Enums;
  using Assets.Scripts.GameStates;
  using Assets.Scripts.Utilities;

  using strange.extensions.mediation.impl;

  public class InfoLineUIMediator : Mediator
  {
    private InfoLineUI _view;

    [Inject]
    public GameModel GameModel { get; set; }

    [Inject]
    public HideLineSignal HideLineSignal { get; set; }

    [Inject]
    public ShowInfoLineSignal ShowInfoLineSignal { get; set; }

    [Inject]
    public ShowInfoLineMessageSignal ShowInfoLineMessageSignal { get; set; }

    [Inject]
    public ShowDoubleUpInfoMessageSignal ShowDoubleUpInfoMessageSignal { get; set; }

    [Inject]
    public ShowWinningInfoSignal ShowWinningInfoSignal { get; set; }

    [Inject]
    public CreditAndWinModel CreditAndWinModel { get; set; }

    [Inject]
    public GameStateChangedSignal GameStateChangedSignal { get; set; }

    [Inject]
    public SwitchSpecialLinesSignal SwitchSpecialLinesSignal { get; set; }

    [Inject]
    public PullSignal PullSignal { get; set; }

    [Inject]
    public IUnityLogger UnityLogger { get; set; }

    [Inject]
    public UpdateFixedMatrixSignal UpdateFixedMatrixSignal { get; set; }

    /// <summary>
    /// Selects the special-line lists in OnShowWinningInfo; it stays true from
    /// SwitchSpecialLinesSignal until the next pull.
    /// </summary>
    private bool _specialLines;

    [Inject]
    public InfoLineUI View
    {
      set { this._view = value; }
    }

    public override void OnRegister()
    {
      try
      {
        this.ShowInfoLineMessageSignal.AddListener(this.OnShowInfoLineMessage);
        this.ShowDoubleUpInfoMessageSignal.AddListener(this.OnShowDoubleUpInfoMessage);
        this.ShowWinningInfoSignal.AddListener(this.OnShowWinningInfo);
        this.HideLineSignal.AddListener(this.OnHideLine);
        this.ShowInfoLineSignal.AddListener(this.OnShowLine);
        this.GameStateChangedSignal.AddListener(this.OnGameStateChanged);
        this.SwitchSpecialLinesSignal.AddListener(this.OnSwitchSpecialLines);
        this.PullSignal.AddListener(this.OnPull);
      }
      catch (Exception ex)
      {
        this.UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
      }
    }

    public override void OnRemove()
    {
      // Removes the same eight listeners that OnRegister added, so every handler is detached when
      // the mediator is removed.
      try
      {
        this.ShowInfoLineMessageSignal.RemoveListener(this.OnShowInfoLineMessage);
        this.ShowDoubleUpInfoMessageSignal.RemoveListener(this.OnShowDoubleUpInfoMessage);
        this.ShowWinningInfoSignal.RemoveListener(this.OnShowWinningInfo);
        this.HideLineSignal.RemoveListener(this.OnHideLine);
        this.ShowInfoLineSignal.RemoveListener(this.OnShowLine);
        this.GameStateChangedSignal.RemoveListener(this.OnGameStateChanged);
        this.SwitchSpecialLinesSignal.RemoveListener(this.OnSwitchSpecialLines);
        this.PullSignal.RemoveListener(this.OnPull);
      }
      catch (Exception ex)
      {
        this.UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
      }
    }

    private void OnSwitchSpecialLines()
    {
      this._specialLines = true;
    }

    private void OnPull()
    {
      this._specialLines = false;
    }

    private void OnShowWinningInfo(int lineIndex)
    {
      try
      {
        // Each branch needs all three of its lists to be non-empty and the game to be outside
        // double-up. lineIndex then picks the entry from each list; for example, index 2 takes the
        // third positions, line and amount, shown with the current SymbolIdsMatix and BetType.
        if (!this._specialLines)
        {
          if (this.GameModel.WinningSymbolPositionsPerLine.Count > 0 &&
               this.GameModel.WinningLines.Count > 0 &&
               this.GameModel.WinningsPerLine.Count > 0 &&
               !this.GameModel.IsInDoubleUp)
          {
            this._view.ShowLine = true;
            this._view.ShowWinnings(
              this.GameModel.WinningSymbolPositionsPerLine[lineIndex],
              this.GameModel.SymbolIdsMatix,
              this.GameModel.WinningLines[lineIndex],
              this.GameModel.WinningsPerLine[lineIndex],
              this.CreditAndWinModel.BetType);
          }
        }
        else
        {
          if (
            this.GameModel.WinningSpecialSymbolPositionsPerLine.Count > 0 &&
            this.GameModel.WinningSpecialLines.Count > 0 &&
            this.GameModel.WinningsSpecialPerLine.Count > 0 &&
            !this.GameModel.IsInDoubleUp)
          {
            this._view.ShowLine = true;
            this._view.ShowWinnings(
              this.GameModel.WinningSpecialSymbolPositionsPerLine[lineIndex],
              this.GameModel.SymbolIdsMatix,
              this.GameModel.WinningSpecialLines[lineIndex],
              this.GameModel.WinningsSpecialPerLine[lineIndex],
              this.CreditAndWinModel.BetType);
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception, including one from an index past the end of a list, is logged here rather
        // than thrown.
        this.UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
      }
    }

    private void OnShowInfoLineMessage(string text)
    {
      try
      {
        if (!this.GameModel.IsInDoubleUp)
        {
          // Nothing is shown during double-up. Otherwise ResetSimbols is called before the line is
          // made visible and given the text.
          this._view.ResetSimbols();
          this._view.ShowLine = true;
          this._view.ShowMessage(text);
        }
      }
      catch (Exception ex)
      {
        this.UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
      }
    }

    private void OnShowDoubleUpInfoMessage()
    {
      // Double-up is checked here and again inside OnShowInfoLineMessage before the localized
      // DoubleUp text is shown.
      if (!this.GameModel.IsInDoubleUp)
      {
        this.OnShowInfoLineMessage(
          SmartLocalization.LanguageManager.Instance.GetTextValue(Strings.DoubleUp));
      }
    }

    private void OnGameStateChanged(IState state)
    {
      // Only CanPlay and Cashing hide the line; other states leave its visibility as it is.
      if (state.GameStateType == GameStates.CanPlay || state.GameStateType == GameStates.Cashing)
      {
        this._view.ShowLine = false;
      }
    }

    private void OnShowLine()
    {
      // Unlike the message and win handlers, showing and hiding here do not check for double-up.
      this._view.ShowLine = true;
    }

    private void OnHideLine()
    {
      this._view.ShowLine = false;
    }
  }
}
