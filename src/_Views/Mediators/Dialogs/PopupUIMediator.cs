/*
 * Shows the error popup when a ShowPopupSignal arrives and hides it on HidePopupSignal, and each
 * handler catches and logs its own exceptions through the injected logger. A show request is
 * dropped while Communication.inappOn is set. Otherwise the outcome depends on how long the main
 * scene has been registered. Past the threshold, other dialogs, the shop, the settings and the
 * wait popup are cleared before the popup appears. Before the threshold, the _GameCore object is
 * asked to go back to the first scene instead.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Dialogs;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using UnityEngine;

namespace Assets.Scripts._Views.Mediators.Dialogs
{
    public class PopupUIMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public IUnityLogger UnityLogger { get; set; }
        [Inject]
        public PopupUI View { set { _view = value; } }
        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }
        [Inject]
        public HidePopupSignal HidePopupSignal { get; set; }
        [Inject]
        public ShowWaitPopupSignal ShowWaitPopupSignal { get; set; }
        [Inject]
        public HideShopSignal HideShopSignal { get; set; }
        [Inject]
        public HideSettingsSignal HideSettingsSignal { get; set; }

        /// <summary>
        /// Filled by injection through the write-only View property, and every show and hide call
        /// goes through it.
        /// </summary>
        protected PopupUI _view;
        public override void OnRegister()
        {
            try
            {
                ShowPopupSignal.AddListener(OnShowPopup);
                HidePopupSignal.AddListener(OnHidePopup);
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
                ShowPopupSignal.RemoveListener(OnShowPopup);
                HidePopupSignal.RemoveListener(OnHidePopup);
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnShowPopup(string header, string message, string exception)
        {
            try
            {
                if (Communication.inappOn)
                    return;

                // Example: with mainSceneRegisterTime 4 and timeDiffForAutoReload 10, a request at
                // Time.time 20 (difference 16) shows the popup, while one at Time.time 12
                // (difference 8) takes the reload branch.
                if (Time.time - MobileSettings._MobileSpecificSettings.mainSceneRegisterTime > MobileSettings._MobileSpecificSettings.timeDiffForAutoReload)
                {
                    // GameObject.Find only returns active objects, so each of these lookups only
                    // touches dialogs that are showing at the time.
                    GameObject go = GameObject.Find("QuitPopup");
                    if (go != null)
                        go.SetActive(false);

                    go = GameObject.Find("ResolutionPopup");
                    if (go != null)
                        go.SetActive(false);

                    go = GameObject.Find("Loader");
                    if (go != null)
                        GameObject.Destroy(go);
                    
                    HideShopSignal.Dispatch();
                    HideSettingsSignal.Dispatch();
                    ShowWaitPopupSignal.Dispatch(false);

                    _view.Show(header, message, exception);
                }
                else
                {
                    // SendMessage calls ForceFirstScene on every component of _GameCore that
                    // defines it. The object is looked up once to check it exists and again to
                    // send.
                    if (GameObject.Find("_GameCore") != null)
                        GameObject.Find("_GameCore").SendMessage("ForceFirstScene");
                }
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Mediator, e.ToString());
            }
        }

        void OnHidePopup()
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
    }
}
