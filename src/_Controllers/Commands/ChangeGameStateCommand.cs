using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace Assets.Scripts._Controllers.Commands
{
    /// <summary>
    /// Stores the requested state on GameModel, picks the IState bound under that GameStates key,
    /// initializes it and announces it. Each state property is a named injection keyed by its enum
    /// value, so every key used here needs a matching binding.
    /// </summary>
    public class ChangeGameStateCommand : Command
    {
        #region Properties

        #region Injections

        /// <summary>
        /// Gets or sets the instance of the managing game model
        /// </summary>
        [Inject]
        public GameModel GameModel { get; set; }

        /// <summary>
        /// Gets or sets the new state of the game.
        /// </summary>
        [Inject]
        public Enums.GameStates GameState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the can play state.
        /// </summary>
        [Inject(Enums.GameStates.CanPlay)]
        public IState CanPlayState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the no play state.
        /// </summary>
        [Inject(Enums.GameStates.NoPlay)]
        public IState NoPlayState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the playing regular game state.
        /// </summary>
        [Inject(Enums.GameStates.PlayingRegularGame)]
        public IState PlayingRegularGameState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the show regular win state.
        /// </summary>
        [Inject(Enums.GameStates.ShowRegularWin)]
        public IState ShowRegularWinState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the show bonus state.
        /// </summary>
        [Inject(Enums.GameStates.ShowBonus)]
        public IState ShowBonus { get; set; }

        /// <summary>
        /// Gets or sets the instance of the show win with bonus state.
        /// </summary>
        [Inject(Enums.GameStates.ShowWinWithBonus)]
        public IState ShowWinWithBonusState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the show win with scatter state.
        /// </summary>
        [Inject(Enums.GameStates.ShowWinWithScatter)]
        public IState ShowWinWithScatterState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the show scatter with win and bonus state.
        /// </summary>
        [Inject(Enums.GameStates.ShowWinWithScatterAndBonus)]
        public IState ShowWinWithScatterAndBonusState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the bonus finished state.
        /// </summary>
        [Inject(Enums.GameStates.BonusFinished)]
        public IState BonusFinishedState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the bonus finished with win state.
        /// </summary>
        [Inject(Enums.GameStates.BonusFinishedWithWin)]
        public IState BonusFinishedWithWinState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the bonus finished with spread win state.
        /// </summary>
        [Inject(Enums.GameStates.BonusFinishedWithSpreadWin)]
        public IState BonusFinishedWithSpreadWinState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the bonus finished with spread win and bonus state.
        /// </summary>
        [Inject(Enums.GameStates.BonusFinishedWithSpreadWinAndBonus)]
        public IState BonusFinishedWithSpreadWinAndBonusState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the bonus finished with scatter state.
        /// </summary>
        [Inject(Enums.GameStates.BonusFinishedWithScatterWin)]
        public IState BonusFinishedWithScatterWinState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the show win in bonus state.
        /// </summary>
        [Inject(Enums.GameStates.ShowWinInBonus)]
        public IState ShowWinInBonusState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the show win before spread state.
        /// </summary>
        [Inject(Enums.GameStates.ShowWinBeforeSpread)]
        public IState ShowWinBeforeSpreadState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the show spread win state.
        /// </summary>
        [Inject(Enums.GameStates.ShowSpreadWin)]
        public IState ShowSpreadWinState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the show spread win with bonus state.
        /// </summary>
        [Inject(Enums.GameStates.ShowSpreadWinWithBonus)]
        public IState ShowSpreadWinWithBonusState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the show win with bonus in bonus state.
        /// </summary>
        [Inject(Enums.GameStates.ShowWinWithBonusInBonus)]
        public IState ShowWinWithBonusInBonusState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the show scatter with win in bonus state.
        /// </summary>
        [Inject(Enums.GameStates.ShowWinWithScatterInBonus)]
        public IState ShowWinWithScatterInBonusState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the show bonus in bonus state.
        /// </summary>
        [Inject(Enums.GameStates.ShowBonusInBonus)]
        public IState ShowBonusInBonusState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the show win with scatter and bonus in bonus state.
        /// </summary>
        [Inject(Enums.GameStates.ShowWinWithScatterAndBonusInBonus)]
        public IState ShowWinWithScatterAndBonusInBonusState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the cashing state.
        /// </summary>
        [Inject(Enums.GameStates.Cashing)]
        public IState CashingState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the bonus win cashing state.
        /// </summary>
        [Inject(Enums.GameStates.BonusWinCashing)]
        public IState BonusWinCashingState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the first hand no win state.
        /// </summary>
        [Inject(Enums.GameStates.FirstHandNoWin)]
        public IState FirstHandNoWinState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the first hand all win state.
        /// </summary>
        [Inject(Enums.GameStates.FirstHandAllWin)]
        public IState FirstHandAllWinState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the first hand win state.
        /// </summary>
        [Inject(Enums.GameStates.FirstHandWin)]
        public IState FirstHandWinState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the second hand win state.
        /// </summary>
        [Inject(Enums.GameStates.SecondHandWin)]
        public IState SecondHandWinState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the second hand no win state.
        /// </summary>
        [Inject(Enums.GameStates.SecondHandNoWin)]
        public IState SecondHandNoWinState { get; set; }

        /// <summary>
        /// Gets or sets the instance of the game state changed signal.
        /// </summary>
        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the unity logger.
        /// </summary>
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        #endregion

        #endregion

        #region Other Methods

        public override void Execute()
        {
            try
            {
                // The model is set first, so Initialize and the listeners already see the new
                // CurrentGameState. It keeps that value even if a later step throws.
                GameModel.CurrentGameState = GameState;
                // CanPlay is the fallback. A GameStates value with no case below initializes and
                // dispatches the CanPlay state, while CurrentGameState still holds the unmatched
                // value.
                IState stateToChange = CanPlayState;

                // The color tags are rich text for the Unity console. Enum.GetName returns null
                // for a value outside the enum, and the line then ends at the label.
                Debug.Log("<color=green>Game state: </color>" + Enum.GetName(typeof(Enums.GameStates), GameState));

                // A new GameStates value needs an injected property with the same key and a case
                // here. Without the case it falls back to CanPlay and nothing reports the
                // mismatch.
                switch (GameState)
                {
                    case Enums.GameStates.CanPlay:
                        stateToChange = CanPlayState;
                        break;
                    case Enums.GameStates.NoPlay:
                        stateToChange = NoPlayState;
                        break;

                    case Enums.GameStates.PlayingRegularGame:
                        stateToChange = PlayingRegularGameState;
                        break;
                    case Enums.GameStates.ShowRegularWin:
                        stateToChange = ShowRegularWinState;
                        break;
                    case Enums.GameStates.ShowBonus:
                        stateToChange = ShowBonus;
                        break;
                    case Enums.GameStates.ShowWinWithBonus:
                        stateToChange = ShowWinWithBonusState;
                        break;
                    case Enums.GameStates.ShowWinBeforeSpread:
                        stateToChange = ShowWinBeforeSpreadState;
                        break;
                    case Enums.GameStates.ShowSpreadWin:
                        stateToChange = ShowSpreadWinState;
                        break;
                    case Enums.GameStates.ShowSpreadWinWithBonus:
                        stateToChange = ShowSpreadWinWithBonusState;
                        break;
                    case Enums.GameStates.ShowWinWithScatter:
                        stateToChange = ShowWinWithScatterState;
                        break;
                    case Enums.GameStates.ShowWinWithScatterAndBonus:
                        stateToChange = ShowWinWithScatterAndBonusState;
                        break;
                    case Enums.GameStates.BonusFinished:
                        stateToChange = BonusFinishedState;
                        break;
                    case Enums.GameStates.BonusFinishedWithWin:
                        stateToChange = BonusFinishedWithWinState;
                        break;
                    case Enums.GameStates.BonusFinishedWithSpreadWinAndBonus:
                        stateToChange = BonusFinishedWithSpreadWinAndBonusState;
                        break;
                    case Enums.GameStates.BonusFinishedWithSpreadWin:
                        stateToChange = BonusFinishedWithSpreadWinState;
                        break;
                    case Enums.GameStates.BonusFinishedWithScatterWin:
                        stateToChange = BonusFinishedWithScatterWinState;
                        break;
                    // The InBonus variants have their own instances, separate from the base-game
                    // states with similar names, such as ShowWinWithBonus and
                    // ShowWinWithBonusInBonus.
                    case Enums.GameStates.ShowWinInBonus:
                        stateToChange = ShowWinInBonusState;
                        break;
                    case Enums.GameStates.ShowWinWithBonusInBonus:
                        stateToChange = ShowWinWithBonusInBonusState;
                        break;
                    case Enums.GameStates.ShowWinWithScatterInBonus:
                        stateToChange = ShowWinWithScatterInBonusState;
                        break;
                    case Enums.GameStates.ShowBonusInBonus:
                        stateToChange = ShowBonusInBonusState;
                        break;
                    case Enums.GameStates.ShowWinWithScatterAndBonusInBonus:
                        stateToChange = ShowWinWithScatterAndBonusInBonusState;
                        break;
                    case Enums.GameStates.Cashing:
                        stateToChange = CashingState;
                        break;
                    case Enums.GameStates.BonusWinCashing:
                        stateToChange = BonusWinCashingState;
                        break;
                    case Enums.GameStates.FirstHandNoWin:
                        stateToChange = FirstHandNoWinState;
                        break;
                    case Enums.GameStates.FirstHandAllWin:
                        stateToChange = FirstHandAllWinState;
                        break;
                    case Enums.GameStates.FirstHandWin:
                        stateToChange = FirstHandWinState;
                        break;
                    case Enums.GameStates.SecondHandNoWin:
                        stateToChange = SecondHandNoWinState;
                        break;
                    case Enums.GameStates.SecondHandWin:
                        stateToChange = SecondHandWinState;
                        break;
                }

                // Initialize runs on every call, including when the requested state equals the
                // current one. It runs before the dispatch, so listeners receive a state that is
                // already set up.
                stateToChange.Initialize();

                GameStateChangedSignal.Dispatch(stateToChange);
            }
            catch (Exception exception)
            {
                // Exceptions from Initialize or from listeners are logged and swallowed.
                // CurrentGameState keeps the new value even when no dispatch happened.
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }

        #endregion
    }
}
