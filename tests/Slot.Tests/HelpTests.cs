/*
 * Builds a RegularGame context holding a HelpUI with two pay-table labels, then dispatches
 * UpdateHelpScreen with a bet, bet type and line count and checks the printed values. It then
 * dispatches ShowDoubleUpScreenSignal to check that the help hides during a gamble and comes back
 * after.
 */
using System.Globalization;
using Assets.Scripts;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Enums;
using Assets.Scripts.Helpers;
using UnityEngine;
using Xunit;

namespace Slot.Tests
{
    [Collection("Engine")]
    public class HelpTests
    {
        [Fact]
        public void HelpPayTableFollowsBetAndLines()
        {
            // The invariant culture makes money values print with a dot, as in "12.50".
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            GameObject helpObject = null;
            TextMesh symbol = null, scatter = null;
            var injector = Setup.Context(typeof(SlotRootRegularGame), root =>
            {
                helpObject = new GameObject("Help");
                helpObject.transform.SetParent(root.transform);
                symbol = new GameObject("Symbol").AddComponent<TextMesh>();
                scatter = new GameObject("Scatter").AddComponent<TextMesh>();
                var help = helpObject.AddComponent<HelpUI>();
                help.HideHelpOnGamble = true;
                help.Labels = new[]
                {
                    new LabelValue { Label = symbol.gameObject, SymbolBaseValue = 50 },
                    new LabelValue { Label = scatter.gameObject, SymbolBaseValue = 2, IncludeLineNumber = true }
                };
            });
            var updateHelpScreen = (UpdateHelpScreen)injector.GetInstance(typeof(UpdateHelpScreen));

            // A bet of 10 credits on 20 lines gives 50 × 10 = 500 for the symbol, and 2 × 10 × 20
            // = 400 for the scatter, whose value also counts the lines.
            updateHelpScreen.Dispatch(10, BetTypes.Credit, 20);
            Assert.Equal("500", symbol.text);
            Assert.Equal("400", scatter.text);

            // In money the same products are shown in hundredths: 50 × 25 = 1250 gives "12.50",
            // and 2 × 25 × 5 = 250 gives "2.50".
            updateHelpScreen.Dispatch(25, BetTypes.Money, 5);
            Assert.Equal("12.50", symbol.text);
            Assert.Equal("2.50", scatter.text);

            var gamble = (ShowDoubleUpScreenSignal)injector.GetInstance(typeof(ShowDoubleUpScreenSignal));
            // HideHelpOnGamble is set, so showing the gamble screen deactivates the help object.
            gamble.Dispatch(true);
            Assert.False(helpObject.activeSelf);
            gamble.Dispatch(false);
            Assert.True(helpObject.activeSelf);
        }
    }
}
