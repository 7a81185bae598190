/*
 * Routes pre-shop requests straight to the shop. A ShowPreShopSignal is answered by dispatching
 * ShowShopSignal, and the public ShowShop and PlaySound methods let callers open the shop or play
 * the black-button click in the same way. Listeners are added in OnRegister and removed in
 * OnRemove. Every method logs exceptions instead of letting them reach whoever dispatched the
 * signal.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Dialogs;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Dialogs
{
    public class PreShopUIMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public ShowPreShopSignal ShowPreShopSignal { get; set; }
        [Inject]
        public ShowShopSignal ShowShopSignal { get; set; }
        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }
        [Inject]
        public PreShopUI View { set { _view = value; } }

        protected PreShopUI _view;
        public override void OnRegister()
        {
            try
            {
                ShowPreShopSignal.AddListener(OnShowPreShop);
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
                // Removes the handler added in OnRegister, so this mediator stops reacting once
                // its view is removed.
                ShowPreShopSignal.RemoveListener(OnShowPreShop);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        public void OnShowPreShop()
        {
            try
            {
                // No pre-shop view is shown here; the request goes on as it is to whatever listens
                // for ShowShopSignal.
                ShowShopSignal.Dispatch();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        public void ShowShop()
        {
            try
            {
                ShowShopSignal.Dispatch();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        public void PlaySound()
        {
            try
            {
                // Builds a new SoundDto on each call, with only SoundType set.
                PlaySoundSignal.Dispatch(new Dtos.SoundDto() { SoundType = SoundTypes.BlackButtonClick });
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
