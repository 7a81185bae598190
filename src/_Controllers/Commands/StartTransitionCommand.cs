using System;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;
using UnityEngine.SceneManagement;

namespace Assets.Scripts._Controllers.Commands
{
    public class StartTransitionCommand : Command
    {
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public StartLevelDto StartLevelDto { get; set; }

        public override void Execute()
        {
            try
            {
                SceneManager.LoadScene(StartLevelDto.LevelName);
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
