/*
 * Runs a pick game on scatter symbols. Setup chooses the pickable symbols and the values to
 * reveal, StartWildWestPicking makes them jump with a pick prompt, and each click reveals the next
 * selected value. After as many picks as there are selected values, the symbols not picked show
 * the unselected values. After a further pause the texts are hidden and the reel of the last pick
 * is dispatched. Clicks arrive only from Symbols that Initialize found under _Reels, so Initialize
 * must run first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Mechanics;
using Assets.Scripts._Views.Signals;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.UIs.Core
{
    public class WildWestUI : View
    {
        private const int Cols = 5;

        private List<Symbol> _pickableSymbols = new List<Symbol>();
        private List<Symbol> _pickedSymbols = new List<Symbol>();
        /// <summary>
        /// Revealed in click order: the first pick shows element 0, the second element 1; its
        /// length is the number of picks allowed.
        /// </summary>
        private List<int> _selectedCount;
        private List<int> _unselectedCount;
        private bool _isPickingStarted;

        public ScatterPickedSignal ScatterPickedSignal { get; set; }

        public void Initialize()
        {
            ScatterPickedSignal = new ScatterPickedSignal();

            var symbolNodes = GameObject.Find("_Reels").GetComponentsInChildren<Symbol>();
            foreach (var symbolNode in symbolNodes)
            {
                symbolNode.SymbolClickedSignal.AddListener(OnSymbolClicked);
            }
        }

        public void Setup(GameObject[,] symbolMatrix, List<int> freeGamesReelPositions, List<int> freeGamesSelectedCount, List<int> freeGamesUnselectedCount)
        {
            _selectedCount = freeGamesSelectedCount;
            _unselectedCount = freeGamesUnselectedCount;
            // Fresh lists replace those of an earlier round, so old picks and pickable symbols
            // don't carry over.
            _pickedSymbols = new List<Symbol>();
            _pickableSymbols = new List<Symbol>();

            // positions are symbol positions (row * 5 + column), as the other scatter positions
            foreach (var position in freeGamesReelPositions)
            {
                // Position 7 maps to row 1, column 2, since 7 / 5 = 1 and 7 % 5 = 2.
                _pickableSymbols.Add(symbolMatrix[position / Cols, position % Cols].GetComponent<Symbol>());
            }
        }

        public void StartWildWestPicking()
        {
            _isPickingStarted = true;

            foreach (var symbol in _pickableSymbols)
            {
                symbol.ShowPickMeText();
                symbol.StartJumping();
            }
        }

        private void OnSymbolClicked(GameObject clickedObject, bool isScatterSymbol, int symbolId)
        {
            var symbol = clickedObject.GetComponent<Symbol>();
            // Clicks before picking starts, on symbols outside this round, or on a symbol already
            // picked change nothing.
            if (!_isPickingStarted || !_pickableSymbols.Contains(symbol) || _pickedSymbols.Contains(symbol))
            {
                return;
            }

            _pickedSymbols.Add(symbol);
            symbol.HidePickMeText();
            symbol.StopJumping();
            symbol.ShowScatterTextFadeIn(_selectedCount[_pickedSymbols.Count - 1].ToString(CultureInfo.InvariantCulture));

            // Picking stops before the delayed reveal, so clicks during it are ignored.
            if (_pickedSymbols.Count == _selectedCount.Count)
            {
                _isPickingStarted = false;
                StartCoroutine(DelayedShowOtherValues(symbol.ReelID));
            }
        }

        IEnumerator DelayedShowOtherValues(int reelID)
        {
            yield return new WaitForSeconds(1.5f);

            int unselectedIndex = 0;
            foreach (var symbol in _pickableSymbols)
            {
                symbol.HidePickMeText();
                symbol.StopJumping();
                // Unselected values go to the remaining symbols in list order; if there are fewer
                // values than symbols, the last symbols show none.
                if (!_pickedSymbols.Contains(symbol) && unselectedIndex < _unselectedCount.Count)
                {
                    symbol.ShowWildWestText(_unselectedCount[unselectedIndex++].ToString(CultureInfo.InvariantCulture));
                }
            }

            yield return new WaitForSeconds(2f);

            foreach (var symbol in _pickableSymbols)
            {
                symbol.HideScatterText();
            }

            ScatterPickedSignal.Dispatch(reelID);
        }
    }
}
