/*
 * Closes the red/black gamble after a loss and returns the game to a playable state. It stops the
 * card sound, switches the interface back and ends the game. It also zeroes the displayed win and
 * both free-game win fields in CreditAndWinModel. Finally it sets the state to CanPlay, clears
 * GameModel.IsInDoubleUp and hides the double-up screen.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using Assets.Scripts._Models;

namespace Assets.Scripts._Controllers.Commands
{
	public class RedBlackEndNoWinCommand : strange.extensions.command.impl.Command
	{
		#region Injects
		[Inject] public GameModel GameModel { get; set; }
		[Inject] public EndGameSignal EndGameSignal { get; set; }
		[Inject] public WinUpdatedSignal WinUpdatedSignal { get; set; }
		[Inject] public ChangeGameStateSignal ChangeGameStateSignal { get; set; }
		[Inject] public SwitchInterfaceSignal SwitchInterfaceSignal { get; set; }
		[Inject] public ShowDoubleUpScreenSignal ShowDoubleUpScreenSignal { get; set; }
		[Inject] public StopSoundSignal StopSoundSignal { get; set; }
		[Inject] public AutoPlaySignal AutoPlaySignal { get; set; }
		[Inject] public IUnityLogger UnityLogger { get; set; }
		[Inject] public CreditAndWinModel CreditAndWinModel { get; set; }
		[Inject] public CreditUpdatedSignal CreditUpdatedSignal { get; set; }
		#endregion

		public override void Execute()
		{
			try
			{
				StopSoundSignal.Dispatch(new SoundDto { SoundType = SoundTypes.CardsMove });
				SwitchInterfaceSignal.Dispatch(false);
				EndGameSignal.Dispatch();
				// The gamble was lost, so the win meter and the free-game win totals are all reset
				// to 0 rather than kept.
				WinUpdatedSignal.Dispatch(0);
				CreditAndWinModel.FreeGameWin = 0;
				CreditAndWinModel.RegularFreeGameWin = 0;
				ChangeGameStateSignal.Dispatch(Enums.GameStates.CanPlay);
				// IsInDoubleUp is cleared before the screen is hidden. Illegal-bet and no-start
				// handlers in other commands check this flag and return early once it is false.
				GameModel.IsInDoubleUp = false;
				ShowDoubleUpScreenSignal.Dispatch(false);
			}
			catch (Exception e)
			{
				UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
			}
		}
	}
}
