/*
 * Opens the double-up screen again for a red/black gamble that resumes from a recalled win, and
 * works out how many gambles the player is shown. It runs the same cleanup and interface signals
 * as the start path, then pushes RedBlackModel.RecallWin to the win display. On an initial start
 * it doubles the recalled win until it passes RedBlackModel.Limit, counting the steps. It uses
 * that count to set CurrentGambleAttempt and LimitDifference in the shared RedBlackModel. It then
 * dispatches the attempts counter and the collect-button state from those values.
 */
using System;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using Assets.Scripts._Models;

namespace Assets.Slot_Assets.Scripts._Controllers.Commands
{
	public class RedBlackContinueCommand : strange.extensions.command.impl.Command
	{
		#region Injects
		[Inject] public IUnityLogger UnityLogger { get; set; }
		[Inject] public CleanupSignal CleanupSignal { get; set; }
		[Inject] public ShowDoubleUpScreenSignal ShowDoubleUpScreenSignal { get; set; }
		[Inject] public SwitchInterfaceSignal SwitchInterfaceSignal { get; set; }
		[Inject] public EnableDoubleUpButtonsSignal EnableDoubleUpButtonsSignal { get; set; }
		[Inject] public HideLineSignal HideLineSignal { get; set; }

		[Inject] public CreditAndWinModel CreditAndWinModel { get; set; }
		[Inject] public RedBlackModel RedBlackModel { get; set; }
		[Inject] public WinUpdatedSignal WinUpdatedSignal { get; set; }
		[Inject] public RedBlackGambleAttemptsSignal RedBlackGambleAttemptsSignal { get; set; }
		[Inject] public RedBlackCollectButtonEnableSignal RedBlackCollectButtonEnableSignal { get; set; } 
		#endregion

		public override void Execute()
		{
			try
			{
				CleanupSignal.Dispatch();
				HideLineSignal.Dispatch();
				SwitchInterfaceSignal.Dispatch(true);
				EnableDoubleUpButtonsSignal.Dispatch(true);

				WinUpdatedSignal.Dispatch(RedBlackModel.RecallWin);

				// Attempt bookkeeping is only recomputed on an initial start; otherwise the
				// LimitDifference left by an earlier command is reused unchanged.
				if (RedBlackModel.IsInitialStart)
				{
					//calculate how many gambles we can have
					int totalGambleMultiplicationsCount = 0;
					// Example: RecallWin 10, Limit 100 and PossibleWin 40 double to 20, 40 and 80,
					// then stop at 160. That gives totalGambleMultiplicationsCount 3 and
					// possibleWinAttempts 2.
					int tryingAmount = RedBlackModel.RecallWin;
					int possibleWinAttempts = 0;
					while (true)
					{
						tryingAmount = tryingAmount * 2;
						if (tryingAmount > RedBlackModel.Limit)
						{
							break;
						}
						if (tryingAmount <= RedBlackModel.PossibleWin)
						{
							possibleWinAttempts++;
						}
                        
						totalGambleMultiplicationsCount++;
					}
					RedBlackModel.CurrentGambleAttempt = possibleWinAttempts;

					// Example: with GambleAttemptsLeft 5 and a count of 3, LimitDifference is 5 -
					// 3 + 1 = 3. With GambleAttemptsLeft 2 it is 0.
					if (RedBlackModel.GambleAttemptsLeft >= totalGambleMultiplicationsCount)
					{
						RedBlackModel.LimitDifference = RedBlackModel.GambleAttemptsLeft - totalGambleMultiplicationsCount;
						RedBlackModel.LimitDifference += 1;

					}
					else
					{
						RedBlackModel.LimitDifference = 0;

					}
				}

				ShowDoubleUpScreenSignal.Dispatch(true);
				// Shown attempts are GambleAttemptsLeft + 1 - LimitDifference, which equals the
				// doubling count when enough attempts are left (5 + 1 - 3 = 3). Otherwise they
				// equal GambleAttemptsLeft + 1.
				RedBlackGambleAttemptsSignal.Dispatch(RedBlackModel.GambleAttemptsLeft + 1 - RedBlackModel.LimitDifference);      
				if (RedBlackModel.IsInitialStart) { 
					// Collect is enabled only when the pending possible win exceeds the recalled
					// amount.
					RedBlackCollectButtonEnableSignal.Dispatch (RedBlackModel.PossibleWin > RedBlackModel.RecallWin);
				}
			}
			catch (Exception e)
			{
				UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
			}
		}
	}
}
