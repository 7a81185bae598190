using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts._Views.UIs.Labels;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using UnityEngine;
using Xunit;

namespace Slot.Tests
{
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
            label.StartCounting(100, 2550);
            EngineHost.Step(0.25f);
            Assert.NotEqual("25.50", text.text);
            Assert.Equal(0, finished);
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
            label.StartCounting(4);
            for (int i = 0; i < 10; i++) EngineHost.Step(0.25f);
            Assert.Equal("4", text.text);
            Assert.Equal(1, finished);
        }

        [Fact]
        public void GameCoreDispatchesTheInitializationDtoFromItsFields()
        {
            EngineHost.Reset();
            var guid = System.Guid.NewGuid();
            MobileSettings._MobileConnectionData.WebSocketUrl = "ws://127.0.0.1:9000/game";
            MobileSettings._MobileConnectionData.UserGuid = guid;
            MobileSettings._MobileConnectionData.PortalId = 3;
            MobileSettings._MobileConnectionData.PlayerGroupId = 4;
            var core = new GameObject("_GameCore").AddComponent<GameCoreUI>();
            core.GameId = 17; core.NumberOfLines = 9; core.NumberOfReels = 5; core.BonusMultiplier = 2;
            core.BlockReelsInBonus = true; core.JackpotPeriod = 30; core.MaxLines = true; core.ShowCreditButton = true;
            core.StartJackpot = true;
            core.Initialize();
            var sent = new System.Collections.Generic.List<InitializationDto>();
            core.AllViewsInitializedSignal.AddListener(sent.Add);
            EngineHost.Step(0.1f);
            EngineHost.Step(0.1f);
            var dto = Assert.Single(sent);
            Assert.Equal(("ws://127.0.0.1:9000/game", guid, 3, 4), (dto.WebSocketUrl, dto.UserUid, dto.PortalId, dto.PlayerGroupId));
            Assert.Equal((17, 9, 5, 2, 30), (dto.GameId, dto.NumberOfLines, dto.NumberOfReels, dto.BonusMultiplier, dto.JackpotPeriod));
            Assert.True(dto.BlockReelsInBonus && dto.MaxLines && dto.ShowCreditButton && dto.StartJackpot);
            Assert.Equal(core.Language, dto.Language);
        }
    }
}
