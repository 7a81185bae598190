/*
 * Sends the injected TestCombinations object over the channel; nothing is retained, so the command
 * ends when Execute returns.
 */
using Assets.Scripts._Models;

namespace Assets.Scripts._Controllers.Commands
{
    using UnityEngine;
    using strange.extensions.command.impl;
    using Assets.Scripts.Enums;
    using Assets.Scripts.TCP;
    using Assets.Scripts._Models;


    public class TestMessageCommand : Command
    {
        public TestMessageCommand()
        {
        }


        #region Other injected

        [Inject]
        public WebChannelAGameSide Channel { get; set; }

        [Inject]
        public TestCombinations TestCombinations { get; set; }

        #endregion

        public override void Execute()
        {

            Channel.SendTestCombination(TestCombinations);
        }
    }
}
