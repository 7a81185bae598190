/*
 * Gathers the game's inspector settings and the mobile connection data and hands them to listeners
 * of the all-views-initialized signal, once, from the first Update. Unity runs Start on every
 * object active at scene load before the first Update, so that dispatch comes after their setup.
 * Update and OnApplicationQuit dispatch through signals that Initialize creates, so Initialize
 * must run before either unless those properties are assigned another way. CurrentState holds a
 * state set from outside, and FadeIn passes on to the Fade component.
 */
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.Signals;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.GameStates;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.UIs.Core
{
    public class GameCoreUI : View
    {
        #region Inspector fields

        public int GameId;
        public int NumberOfLines;
        public int NumberOfReels;
        public int BonusMultiplier;
        public bool BlockReelsInBonus;
        public int JackpotPeriod;
        public bool MaxLines;
        public bool ShowCreditButton;
        public LanguageEnum Language;
        public bool StartJackpot;
        public FadeUI Fade;

        #endregion

        private bool _allViewsInitialized;

        public IState CurrentState { get; set; }

        public QuitApplicationSignal QuitApplicationSignal { get; set; }

        public AllViewsInitializedSignal AllViewsInitializedSignal { get; set; }

        public AbortSignal AbortSignal { get; set; }

        public void Initialize()
        {
            QuitApplicationSignal = new QuitApplicationSignal();
            AllViewsInitializedSignal = new AllViewsInitializedSignal();
            AbortSignal = new AbortSignal();
        }

        private void Update()
        {
            if (_allViewsInitialized)
                return;

            // The flag is set before the dispatch, so a listener that throws does not cause a
            // second dispatch on the next frame.
            _allViewsInitialized = true;
            // The connection fields are read from the static MobileSettings data as it stands on
            // this frame; the rest are this component's inspector values.
            AllViewsInitializedSignal.Dispatch(new InitializationDto
            {
                WebSocketUrl = MobileSettings._MobileConnectionData.WebSocketUrl,
                UserUid = MobileSettings._MobileConnectionData.UserGuid,
                PortalId = MobileSettings._MobileConnectionData.PortalId,
                PlayerGroupId = MobileSettings._MobileConnectionData.PlayerGroupId,
                GameId = GameId,
                NumberOfLines = NumberOfLines,
                NumberOfReels = NumberOfReels,
                BonusMultiplier = BonusMultiplier,
                BlockReelsInBonus = BlockReelsInBonus,
                JackpotPeriod = JackpotPeriod,
                MaxLines = MaxLines,
                ShowCreditButton = ShowCreditButton,
                Language = Language,
                StartJackpot = StartJackpot
            });
        }

        private void OnApplicationQuit()
        {
            QuitApplicationSignal.Dispatch();
        }

        public void FadeIn()
        {
            Fade.In();
        }
    }
}
