/*
 * Label views are tested by building each one on a fresh object beside a TextMesh, then advancing
 * the engine clock in quarter-second steps and checking the shown text and how often the finished
 * signal fired.
 */
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts._Views.UIs.Labels;
using Assets.Scripts.Enums;
using UnityEngine;
using Xunit;

namespace Slot.Tests
{
    /// <summary>
    /// xUnit runs tests in one collection one at a time, so the shared engine reset in Make cannot
    /// cut into another test.
    /// </summary>
    [Collection("Engine")]
    public class ViewTests
    {
        static T Make<T>(out TextMesh text) where T : Component
        {
            EngineHost.Reset();
            var go = new GameObject("Label");
            text = go.AddComponent<TextMesh>();
            return go.AddComponent<T>();
        }

        [Fact]
        public void CreditLabelCountsOverFramesAndSignalsTheEnd()
        {
            var label = Make<CreditLabelUI>(out var text);
            int finished = 0;
            label.CountingFinishedSignal.AddListener(() => finished++);
            label.CurrentBetType = BetTypes.Money;
            // Money mode shows 2550 as "25.50" and Credit mode as "2550", per the asserts.
            label.StartCounting(100, 2550);
            EngineHost.Step(0.25f);
            Assert.NotEqual("25.50", text.text);
            Assert.Equal(0, finished);
            // Ten more steps make 2.75 seconds in all, and the signal must fire exactly once.
            for (int i = 0; i < 10; i++) EngineHost.Step(0.25f);
            Assert.Equal("25.50", text.text);
            Assert.Equal(1, finished);
            label.CurrentBetType = BetTypes.Credit;
            label.EndValue = 2550;
            label.UpdateCreditDisplay();
            Assert.Equal("2550", text.text);
        }

        [Fact]
        public void BonusLabelCountsDownFreeSpinsAndSignalsTheEnd()
        {
            var label = Make<BonusLabelUI>(out var text);
            int finished = 0;
            label.FreeSpinsCountFinishedSignal.AddListener(() => finished++);
            label.SetIntegerValue(5);
            Assert.Equal("5", text.text);
            // Counts down from 5 to 4.
            label.StartCounting(4);
            for (int i = 0; i < 10; i++) EngineHost.Step(0.25f);
            Assert.Equal("4", text.text);
            Assert.Equal(1, finished);
        }
    }
}
