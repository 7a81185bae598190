/*
 * Shows and hides the shop view on ShowShopSignal and HideShopSignal, and lets the view play the
 * black-button click sound. Showing the shop also calls Communication.kom.ProveriVideo() right
 * after the view appears. HideShop hides the view directly, without a signal, for callers that
 * hold this mediator.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Dialogs;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;

namespace Assets.Scripts._Views.Mediators.Dialogs
{
    public class ShopUIMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public ShopUI View { set { _view = value; } }
        [Inject]
        public ShowShopSignal ShowShopSignal { get; set; }
        [Inject]
        public HideShopSignal HideShopSignal { get; set; }
        [Inject]
        public PlaySoundSignal PlaySoundSignal { get; set; }

        protected ShopUI _view;
        public override void OnRegister()
        {
            try
            {
                ShowShopSignal.AddListener(OnShowShop);
                // PopupUIMediator also dispatches HideShopSignal before an error popup, and that
                // closes the shop through this handler.
                HideShopSignal.AddListener(OnHideShop);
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
                ShowShopSignal.RemoveListener(OnShowShop);
                HideShopSignal.RemoveListener(OnHideShop);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void OnShowShop()
        {
            try
            {
                _view.Show();
                // Runs only after _view.Show returns. If Show throws, the catch below logs the
                // exception and this call is skipped.
                Communication.kom.ProveriVideo();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        private void OnHideShop()
        {
            try
            {
                _view.Hide();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        public void HideShop()
        {
            // Unlike OnHideShop, this has no try/catch, so an exception from the view reaches the
            // caller.
            _view.Hide();
        }

        public void PlayButtonSound()
        {
            try
            {
                // Builds a new SoundDto on each click, with only SoundType set.
                PlaySoundSignal.Dispatch(new SoundDto() { SoundType = SoundTypes.BlackButtonClick });
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }
    }
}
