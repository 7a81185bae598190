/*
 * For each slot root type, builds a context whose root object holds one GameObject per view, made
 * from a list of view:mediator name pairs. It then checks two things: every named state that
 * ChangeGameStateCommand injects resolves to an IState, and every view got exactly the expected
 * mediator. The Engine collection keeps these tests from running in parallel with others that use
 * the static EngineHost.
 */
using System;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts._Controllers.Commands;
using Assets.Scripts.GameStates;
using strange.extensions.mediation.impl;
using UnityEngine;
using Xunit;

namespace Slot.Tests
{
    [Collection("Engine")]
    public class ContextTests
    {
        /// <summary>
        /// Each space-separated entry is a view type name; its mediator is that name plus
        /// "Mediator" unless a colon names it, as in "RatioLabelUI:RatioUIMediator".
        /// </summary>
        const string CommonViews = "AutoButtonUI BetButtonUI CollectButtonUI ContinueButtonUI CreditButtonUI DoubleUpButtonNoUI DoubleUpButtonUI DoubleUpButtonYesUI ExitButtonUI ExitNoButtonUI ExitYesButtonUI HelpButtonUI LineButtonUI MaxbetButtonUI MenuButtonUI ReconnectButtonUI RedBlackButtonUI RetryButtonUI SettingsButtonUI ShopButtonUI SoundButtonUI StartButtonUI ChangeDenominationButtonUI:ChangeDenominationUIMediator AutoPlayerUI BackgroundUI BonusDoubleUI BonusUI CameraUI DoubleUpUI FadeUI FaultMessagesHandlerUI GameCoreUI HelpUI InfoLineUI InputUI InterfaceUI JackpotScreenUI JackpotUI LineNumbersUI LinesUI PegasusUI RedBlackUI ReelUI SoundManagerUI CounterUI UpperScreensUI LoaderUI PopupUI PreShopUI SettingsUI ShopUI WaitPopupUI BetLabelUI BonusLabelUI CreditLabelUI DoubleUpLabelUI DoubleUpWinLabelUI GambleAttemptsLabelUI JackpotLabelUI LineLabelUI RedBlackWinLabelUI TotalBetLabelUI WinLabelUI RatioLabelUI:RatioUIMediator";

        [Theory]
        [InlineData(typeof(SlotRoot), "")]
        [InlineData(typeof(SlotRootAlpinist), "BernardUI HelicopterUI")]
        [InlineData(typeof(SlotRootFruitsAndStars), "FruitsUI")]
        [InlineData(typeof(SlotRootHotStars), "HotStarsUI")]
        [InlineData(typeof(SlotRootMagicJocker), "MagicJockerUI BonusDoubleJockerUI")]
        [InlineData(typeof(SlotRootNevadaHot), "")]
        [InlineData(typeof(SlotRootPoker), "CardUI TableWinUI ToCreditButtonUI")]
        [InlineData(typeof(SlotRootPyramid), "PyramidUI")]
        [InlineData(typeof(SlotRootRegularGame), "")]
        [InlineData(typeof(SlotRootRingsMagic), "SpreadSymbolsUI BonusRingsMagicUI")]
        [InlineData(typeof(SlotRootRollinDices), "RollinDicesUI")]
        [InlineData(typeof(SlotRootTest), "")]
        [InlineData(typeof(SlotRootTripple7Hot), "Tripple7CoinsUI")]
        [InlineData(typeof(SlotRootWildWest), "WildWestUI")]
        public void EveryRootBindsAllStatesAndMediatesItsViews(Type rootType, string gameViews)
        {
            var output = EngineHost.Output;
            // Engine output is silenced for the many views built here; the finally block puts the
            // previous writer back even when an assert fails.
            EngineHost.Output = line => { };
            try
            {
                var types = typeof(SlotRoot).Assembly.GetTypes();
                var pairs = new System.Collections.Generic.List<(GameObject, Type)>();
                // The callback given to Setup.Context puts every view under the root object it is
                // passed. RemoveEmptyEntries drops the empty entry left by a root with no game
                // views, such as gameViews "".
                var injector = Setup.Context(rootType, root => pairs.AddRange((CommonViews + " " + gameViews).Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(pair =>
                {
                    var names = pair.Split(':');
                    // Single throws when no type, or more than one, has the name, so a misspelled
                    // or ambiguous entry fails the test.
                    var view = types.Single(t => t.Name == names[0]);
                    var mediator = types.Single(t => t.Name == (names.Length > 1 ? names[1] : names[0] + "Mediator"));
                    var go = new GameObject(names[0]);
                    go.transform.SetParent(root.transform);
                    go.AddComponent(view);
                    return (go, mediator);
                })));

                foreach (var property in typeof(ChangeGameStateCommand).GetProperties())
                {
                    // Only [Inject] properties with a name are checked; each name must resolve to
                    // an IState in this root's context.
                    var inject = property.GetCustomAttributes(typeof(Inject), true).Cast<Inject>().SingleOrDefault();
                    if (inject?.name != null) Assert.IsAssignableFrom<IState>(injector.GetInstance(typeof(IState), inject.name));
                }
                // The mediator must be exactly the expected type; a view left without a Mediator
                // gives null and fails too.
                foreach (var (go, mediator) in pairs) Assert.Equal(mediator, go.GetComponent<Mediator>()?.GetType());
            }
            finally
            {
                EngineHost.Output = output;
            }
        }
    }
}
