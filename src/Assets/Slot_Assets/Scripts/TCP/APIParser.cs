/*
 * Copies fields at fixed offsets of a server reply byte array into the injected game models:
 * symbol grids, win totals, credit, and bonus data for specific games. None of the methods returns
 * a value; each writes straight into a model. ParseCredit is the only one that dispatches a
 * signal. The Wild West and Alpinist parsers first check GameId and the bonus or scatter flags
 * held in the models, so those flags must already be set when they run.
 */
using Assets.Scripts._Models;
using Assets.Scripts._Controllers.Signals;
using strange.extensions.injector;

namespace Assets.Slot_Assets.Scripts.TCP
{
    using System.Collections.Generic;
    using System;
	public class APIParser
	{
		[Inject]
		public GameModel GameModel { get; set; }

		[Inject]
		public CreditAndWinModel CreditAndWinModel { get; set; }

		[Inject]
		public CreditUpdatedSignal CreditUpdatedSignal { get; set; }

		[Inject]
		public WildWestModel WildWestModel { get; set; }

		[Inject]
		public AlpinistModel AlpinistModel { get; set; }


		/// <summary>
		/// Builds a fresh 3-row grid in row-major order, reading the byte at NumberOfReels*row+col.
		/// With 5 reels, row 1, col 2 reads data[7]. Converting the byte to text and parsing it
		/// back yields its plain 0-255 value.
		/// </summary>
		public void ParseSymbolMatrix(byte[] data)
		{
			GameModel.SymbolIdsMatix = new int[3, GameModel.NumberOfReels];
			for (int row = 0; row < 3; row++)
			{
				for (int col = 0; col < GameModel.NumberOfReels; col++)
				{
					int id = int.Parse(data[GameModel.NumberOfReels * row + col].ToString(System.Globalization.CultureInfo.InvariantCulture));
					GameModel.SymbolIdsMatix[row, col] = id;
				}
			}
		}

		public void ParsePreBonusSymbolMatrix(byte[] data)
		{
			GameModel.PreBonusSymbolIdsMatix = new int[3, GameModel.NumberOfReels];
			for (int row = 0; row < 3; row++)
			{
				for (int col = 0; col < GameModel.NumberOfReels; col++)
				{
					int id = int.Parse(data[GameModel.NumberOfReels * row + col].ToString(System.Globalization.CultureInfo.InvariantCulture));
					GameModel.PreBonusSymbolIdsMatix[row, col] = id;
				}
			}
		}


		public void ParseWin(byte[] data, int numberOfWinLines)
		{
			for (int i = 0; i < numberOfWinLines; i++)
			{
				var bytes = new byte[4];
				for (int j = 0; j < 4; j++)
				{
					bytes[j] = data[96 + 8 * i - j];
				}
				CreditAndWinModel.RegularWin += BitConverter.ToInt32(bytes, 0);
				CreditAndWinModel.SumWin += BitConverter.ToInt32(bytes, 0);
			}
		}

		public void ParseCredit(byte[] data)
		{
			var bytes = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				// Reverses data[67..74] into eight bytes, which reads a big-endian 64-bit credit
				// value on a little-endian host.
				bytes[i] = data[74 - i];
			}
			var cr = BitConverter.ToInt64(bytes, 0);
			// In gratis play the credit is parsed but neither stored nor signalled.
			if (!CreditAndWinModel.IsGratis)
			{
				CreditAndWinModel.CurrentCredit = cr;
				CreditUpdatedSignal.Dispatch(cr);
			}
		}

		public void ParseWildWestFreeGames(byte[] data)
		{
			// A value of 255 at data[52] means there is no free-games block, so the lists keep
			// their previous contents.
			if (data[52] != 255 && GameModel.GameId == Assets.Scripts.Enums.GameIds.WildWest &&
			    CreditAndWinModel.IsBonus)
			{
				WildWestModel.FreeGamesSelectedCount = new List<int>();
				WildWestModel.FreeGamesUnselectedCount = new List<int>();
				WildWestModel.FreeGamesReelPositions = new List<int>();


				WildWestModel.FreeGamesSelectedCount.Add(data[52]);
				WildWestModel.FreeGamesSelectedCount.Add(data[53]);


				// Entries equal to 255 are skipped, so this list can hold up to three counts and
				// the next one up to five reel positions.
				for (int i = 54; i < 57; i++)
				{
					if (data[i] != 255)
					{
						WildWestModel.FreeGamesUnselectedCount.Add(data[i]);

					}
				}

				for (int i = 57; i < 62; i++)
				{
					if (data[i] != 255)
					{
						WildWestModel.FreeGamesReelPositions.Add(data[i]);
					}
				}

			}
		}

		public void ParseAlpinistBernardWinings(byte[] data)
		{
			//parsing bernard winnings only on scatters

			if (GameModel.GameId == Assets.Scripts.Enums.GameIds.Alpinist && GameModel.IsInScatter)
			{
				AlpinistModel.BernardWinnings = new List<int>();
				// Always takes exactly five bytes, data[62..66].
				for (int i = 62; i < 67; i++)
				{
					AlpinistModel.BernardWinnings.Add(data[i]);
				}

			}

			if (GameModel.GameId == Assets.Scripts.Enums.GameIds.Alpinist && CreditAndWinModel.IsBonus)
			{
				// During a bonus, scatter positions are replaced with five zero bytes.
				CreditAndWinModel.ScatterPositions = new byte[5];
			}

		}


	}	


}
