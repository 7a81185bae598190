/*
 * Controls the shop button: a click plays the black-button click sound and dispatches
 * ShowShopSignal, and each game-state change decides whether the button can be pressed. It uses
 * the same nine enabling states as the help and settings buttons, so the three stay in step, and
 * disables the button in every other state. During an error or while quitting, state changes are
 * skipped and the button keeps its previous enabled state. OnRegister adds the click and state
 * listeners and OnRemove removes both, so a removed mediator reacts to neither.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.GameStates;
using Assets.Scripts._Views.UIs.Buttons;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;

namespace Assets.Scripts._Views.Mediators.Buttons
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    public class ShopButtonUIMediator : ButtonUIMediator
    {
        #region Inject

        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        [Inject]
        public GameStateChangedSignal GameStateChangedSignal { get; set; }

        [Inject]
        public ShowShopSignal ShowShopSignal { get; set; }
        
        [Inject] public ShopButtonUI View
        {
            set { buttonView = value; }
        }

        #endregion

        public override void OnRegister()
        {
            try
            {
                buttonView.Initialize();
                // Initialize runs first in the same try block; if it throws, neither listener is
                // added and the base registration is skipped.
                buttonView.ButtonClickedSignal.AddListener(OnShopButtonClickedSignal);

                GameStateChangedSignal.AddListener(OnGameStateChanged);
                
                base.OnRegister();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        public override void OnRemove()
        {
            try
            {
                buttonView.ButtonClickedSignal.RemoveListener(OnShopButtonClickedSignal);

                GameStateChangedSignal.RemoveListener(OnGameStateChanged);
                
                base.OnRemove();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnShopButtonClickedSignal()
        {
            try
            {
                // Sound goes before the shop signal; an exception in the first dispatch stops the
                // second and is only logged.
                PlaySoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.BlackButtonClick });
                ShowShopSignal.Dispatch();
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }

        private void OnGameStateChanged(IState state)
        {
            try
            {
                // Returning here leaves the button untouched rather than forcing it off.
                if (GameModel.IsInError || GameModel.IsQuitting)
                {
                    return;
                }

                // Example: entering FirstHandAllWin enables the button; a state outside this list
                // disables it.
                buttonView.Enable((state.GameStateType == GameStates.CanPlay ||
                           state.GameStateType == GameStates.NoPlay ||
                           state.GameStateType == GameStates.ShowRegularWin ||
                           state.GameStateType == GameStates.ShowWinInBonus ||
                           state.GameStateType == GameStates.FirstHandNoWin ||
                           state.GameStateType == GameStates.FirstHandAllWin ||
                           state.GameStateType == GameStates.FirstHandWin ||
                           state.GameStateType == GameStates.SecondHandWin ||
                           state.GameStateType == GameStates.SecondHandNoWin));
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, ex.ToString());
            }
        }
    }
}
