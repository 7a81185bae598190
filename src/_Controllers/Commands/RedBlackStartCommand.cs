/*
 * Starts or continues a red/black gamble round by talking to the server and then filling
 * RedBlackModel from its reply. With no recalled win, Execute first sends a game end and waits for
 * metrics before it requests a red/black play. With a recalled win it requests the play directly.
 * OnRedBlackReceived decodes the cards, history, amounts, limit and attempts from fixed byte
 * offsets, then calls PrepareRedBlack to show the screen and the attempt count. A no-start reply
 * during double-up restores the win display and raises the illegal-bet signal.
 */
using System;
using Assets.Scripts;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;
using Assets.Scripts.Helpers;
using Assets.Scripts.TCP;
using Assets.Scripts.Utilities;
using Assets.Scripts._Models;
using UnityEngine;

namespace Assets.Scripts._Controllers.Commands
{
	public class RedBlackStartCommand : strange.extensions.command.impl.Command
	{
		#region Injects
		[Inject] public IUnityLogger UnityLogger { get; set; }
		[Inject] public WebChannelAGameSide Channel { get; set; }
		[Inject] public GameModel GameModel { get; set; }
		[Inject] public RedBlackModel RedBlackModel { get; set; }
		[Inject] public CreditAndWinModel CreditAndWinModel { get; set; }
		[Inject] public ResetKeepAliveTimerSignal ResetKeepAliveTimerSignal { get; set; }
		[Inject] public CleanupSignal CleanupSignal { get; set; }
		[Inject] public HideLineSignal HideLineSignal { get; set; }
		[Inject] public EnableDoubleUpButtonsSignal EnableDoubleUpButtonsSignal { get; set; }
        [Inject] public CreditUpdatedSignal CreditUpdatedSignal { get; set; }
        [Inject] public ShowDoubleUpScreenSignal ShowDoubleUpScreenSignal { get; set; }
        [Inject] public SwitchInterfaceSignal SwitchInterfaceSignal { get; set; }
	    [Inject] public WinUpdatedSignal WinUpdatedSignal { get; set; }
	    [Inject] public RedBlackGambleAttemptsSignal RedBlackGambleAttemptsSignal { get; set; }
	    [Inject] public RedBlackCollectButtonEnableSignal RedBlackCollectButtonEnableSignal { get; set; }
	    [Inject] public MoveCameraToBottomSignal MoveCameraToBottomSignal { get; set; }
        [Inject] public ShowDoubleUpButtonSignal ShowDoubleUpButtonSignal { get; set; }
	    [Inject] public StopSoundSignal StopSoundSignal { get; set; }
	    [Inject] public ChangeGameStateSignal ChangeGameStateSignal { get; set; }
        [Inject] public StartCashoutSignal StartCashoutSignal { get; set; }
        [Inject] public RedBlackIllegalBetSignal RedBlackIllegalBetSignal { get; set; }	    
		/// <summary>
		/// True for the first gamble of a round and false for a follow-up doubling. It is copied
		/// into RedBlackModel at the start of Execute.
		/// </summary>
		[Inject] public bool IsInitialStart {get;set;}
		#endregion

		/// <summary>
		/// Number of past cards read from the reply; the history occupies bytes 25–30 as
		/// number/sign pairs.
		/// </summary>
		private const int CardHistoryCount = 3;

        public override void Execute()
		{
			try
			{
				RedBlackModel.IsInitialStart = IsInitialStart;

				if (IsInitialStart)
				{
					RedBlackModel.CollectButtonClicked = false;
				}
				// Both flags are reset for each round, so stale approval or abort state from a
				// previous round does not affect this one.
				GameModel.ProposeResultSent = false;

                GameModel.IsAborted = false;
                MoveCameraToBottomSignal.Dispatch();
                byte gameId = Convert.ToByte(GameModel.GameId);
			    // No recalled win means the base game must be ended on the server first. The play
			    // request is sent from the metrics callback instead of here.
			    if (RedBlackModel.RecallWin == 0)
			    {
					GameModel.IsEndGameSent = true;
					Channel.ClearGameMetricsEvents();
					Channel.OnGameMetricsReceived += OnGameMetricsReceivedBeforeRedBlack;
					Channel.SendGameEnd(gameId);
			    }
			    else
			    {
			        Channel.ClearRedBlackEvents();
                    Channel.OnRedBlackReceived += OnRedBlackReceived;
                    // The stake is SumWin on the first gamble and the previous PossibleWin on a
                    // follow-up. The last argument, the last card, is 0 on this path.
                    Channel.SendPlayRedBlack(
                        gameId,
						IsInitialStart ? CreditAndWinModel.SumWin : RedBlackModel.PossibleWin,
                        0);
			    }
                // Registered after the request is sent, replacing any earlier no-start handlers.
                Channel.ClearOnNoStartEvents();
                Channel.OnNoStart += OnNoStart;
            }
			catch (Exception e)
			{
				UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
			}
		}


		/// <summary>
		/// Runs after the game-end reply. It updates credit, adjusts the win on a follow-up, and
		/// then sends the red/black play request.
		/// </summary>
		private void OnGameMetricsReceivedBeforeRedBlack(Assets.Scripts.TCP.CreditStruct money, ushort replaybet, uint basicbet, byte numberoffreespins, byte[] bytes)
		{
			try
			{
				// IsEndGameSent is set in Execute on this path and cleared in OnRedBlackReceived,
				// so the server's credit meter is shown only for a pending end-game.
				if (GameModel.IsEndGameSent)
				{
					CreditAndWinModel.ShownCredit = money.CreditMeter;
				}

				if(IsInitialStart)
				{
					RedBlackModel.CurrentGambleAttempt = 0;
				}
				ResetKeepAliveTimerSignal.Dispatch();

				// On a follow-up the win is doubled and the attempt counter advanced. Example:
				// SumWin 40 becomes 80.
				if (!RedBlackModel.IsInitialStart)
				{
					CreditAndWinModel.SumWin = CreditAndWinModel.SumWin * 2;
					RedBlackModel.CurrentGambleAttempt++;
				}


				// Metrics handlers are removed so a later metrics reply does not start another
				// red/black request.
				Channel.ClearGameMetricsEvents();

				byte gameId = Convert.ToByte(GameModel.GameId);
				Channel.ClearRedBlackEvents();
				Channel.OnRedBlackReceived += OnRedBlackReceived;
				// Unlike the direct path in Execute, this request passes
				// RedBlackModel.LastPlayedCard as the last argument.
				Channel.SendPlayRedBlack(
					gameId,
					IsInitialStart ? CreditAndWinModel.SumWin : RedBlackModel.PossibleWin,
                    RedBlackModel.LastPlayedCard);
			}
			catch (Exception e)
			{
				UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
			}
		}

		/// <summary>
		/// Decodes the server's red/black reply. Bytes 21–24 hold the player card and last picked
		/// card, 25–30 hold the history, 31–42 hold three 4-byte amounts and 43 holds the attempts
		/// left.
		/// </summary>
		private void OnRedBlackReceived(byte[] data)
		{
            try
            {
                // An abort during a first gamble ends double-up and shows the double-up button
                // again instead of decoding the reply.
                if (GameModel.IsAborted && RedBlackModel.IsInitialStart)
                {
                    GameModel.IsInDoubleUp = false;
                    ShowDoubleUpButtonSignal.Dispatch(true);
                    return;
                }
                GameModel.IsEndGameSent = false;
                // Formatting a byte with "D" and parsing it back gives its plain numeric value.
                // Example: byte 7 becomes the int 7.
                RedBlackModel.PlayerCardNumber = int.Parse(data[21].ToString("D"));
                RedBlackModel.PlayerCardSign = int.Parse(data[22].ToString("D"));
                RedBlackModel.LastPickedCardNumber = int.Parse(data[23].ToString("D"));
                RedBlackModel.LastPickedCardSign = int.Parse(data[24].ToString("D"));
                
                RedBlackModel.CardHistoyNumbers = new int[CardHistoryCount];
                RedBlackModel.CardHistoySigns = new int[CardHistoryCount];
                for (int i = 0; i < CardHistoryCount; i++)
                {
                    // Entry i uses bytes 25 + 2i and 26 + 2i. Example: i = 2 reads bytes 29 and
                    // 30.
                    RedBlackModel.CardHistoyNumbers[i] = int.Parse(data[25 + 2 * i].ToString("D"));
                    RedBlackModel.CardHistoySigns[i] = int.Parse(data[26 + 2 * i].ToString("D"));
                }

                // Each amount is four bytes read by TCPHelper.InvertBytesForInt from offsets 31,
                // 35 and 39.
                RedBlackModel.LastWin = TCPHelper.InvertBytesForInt(data, 31, 4);
                RedBlackModel.PossibleWin = TCPHelper.InvertBytesForInt(data, 35, 4);
                RedBlackModel.Limit = TCPHelper.InvertBytesForInt(data, 39, 4);
                RedBlackModel.GambleAttemptsLeft = data[43];
                if (RedBlackModel.RecallWin > 0)
                {
                    // The recalled win is consumed once a reply arrives, so a later start takes
                    // the game-end path.
                    RedBlackModel.RecallWin = 0;
                }
                PrepareRedBlack();
                RedBlackModel.RedBlackButtonsClicked = false;
            }

            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
		}

		/// <summary>
		/// Shows the double-up screen and the win, and on a first gamble works out LimitDifference
		/// from SumWin, Limit and GambleAttemptsLeft. The attempts counter and the collect button
		/// are then updated from it.
		/// </summary>
		private void PrepareRedBlack()
		{
			try
			{
				CleanupSignal.Dispatch();
				HideLineSignal.Dispatch();
                ShowDoubleUpScreenSignal.Dispatch(true);
                SwitchInterfaceSignal.Dispatch(true);

                EnableDoubleUpButtonsSignal.Dispatch(true);
				WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);

				if (RedBlackModel.IsInitialStart)
				{
					//calculate how many gambles we can have
					int totalGambleMultiplicationsCount = 0;
					// Example: SumWin 25 and Limit 200 double to 50, 100 and 200, then stop at
					// 400, so the count is 3.
					int tryingAmount = CreditAndWinModel.SumWin;
					while (true)
					{
						tryingAmount = tryingAmount * 2;
						if (tryingAmount > RedBlackModel.Limit)
						{
							break;
						}
						totalGambleMultiplicationsCount++;
					}

					// Example: with count 3, GambleAttemptsLeft 4 gives LimitDifference 2 and
					// GambleAttemptsLeft 2 gives 0.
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
				Debug.Log (" Limit: " + RedBlackModel.Limit + " Gamble attempts: " + RedBlackModel.GambleAttemptsLeft + " Limit difference " + RedBlackModel.LimitDifference);
				// Example: 4 + 1 - 2 = 3 attempts shown, which matches the doubling count; with 2
				// left and difference 0 it shows 3 as well.
				RedBlackGambleAttemptsSignal.Dispatch(RedBlackModel.GambleAttemptsLeft + 1 - RedBlackModel.LimitDifference);      
			 	if (RedBlackModel.IsInitialStart) { 
					// On a first gamble, collect starts disabled.
					RedBlackCollectButtonEnableSignal.Dispatch (false);
				}
			}

			catch (Exception e)
			{
				UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
			}
		}

        /// <summary>
        /// Handles a no-start reply. Outside double-up it does nothing; inside double-up it redraws
        /// the current SumWin and raises the illegal-bet signal.
        /// </summary>
        private void OnNoStart(byte[] bytes)
        {
            try
            {
                if (!GameModel.IsInDoubleUp) return;
                WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                RedBlackIllegalBetSignal.Dispatch();
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
    }
}
