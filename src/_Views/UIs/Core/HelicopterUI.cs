/*
 * Plays the free-game helicopter: each SpreadSymbols call flies this object sideways to one middle
 * reel, turns that reel's three symbols into the helicopter symbol, and dispatches
 * SpreadFinishedSignal half a second after landing. Columns it has covered are marked in
 * _spreadReels until SetHelicopterSymbols puts the reels' own symbols back and clears the marks.
 * That call reuses the symbol matrix kept by the last SpreadSymbols, so it must come after one.
 * Both paths change a symbol through SetSymbol, which takes the animator controller from the
 * ReelUI on the object named _Reels.
 */
using System.Collections;
using Assets.Scripts._Views.Signals;
using Assets.Scripts.Mechanics;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Core
{
    public class HelicopterUI : strange.extensions.mediation.impl.View
    {
        private const int Rows = 3;
        private const float FlightSpeed = 5f;

        public int HelicopterSymbolId;

        private GameObject[,] _symbolMatrix;
        /// <summary>
        /// One flag per reel column; only indices 1 to 3 are ever set, since SpreadPosition is
        /// clamped to that range.
        /// </summary>
        private bool[] _spreadReels = new bool[5];

        public SpreadFinishedSignal SpreadFinishedSignal { get; set; }

        public int SpreadPosition { get; private set; }

        public void Initialize()
        {
            SpreadFinishedSignal = new SpreadFinishedSignal();
        }

        public void SpreadSymbols(int gratisTurns, GameObject[,] symbolMatrix, int[,] symbolIds)
        {
            _symbolMatrix = symbolMatrix;

            // the helicopter visits the middle reels, one per free game (free games 5, 4, 3 -> reels 2, 3, 4)
            SpreadPosition = Mathf.Clamp(6 - gratisTurns, 1, 3);

            // Free game counts of 6 or more clamp to reel index 1, and counts of 2 or fewer clamp
            // to index 3.
            StartCoroutine(Spread());
        }

        private IEnumerator Spread()
        {
            // the view is the helicopter: it flies over the reel it lands on
            Vector3 target = new Vector3(_symbolMatrix[0, SpreadPosition].transform.position.x, transform.position.y, transform.position.z);
            // MoveTowards stops exactly on the target, so the loop ends once x matches; the flight
            // advances FlightSpeed units per second, one step per frame.
            while (transform.position != target)
            {
                transform.position = Vector3.MoveTowards(transform.position, target, FlightSpeed * Time.deltaTime);
                yield return null;
            }

            for (int row = 0; row < Rows; row++)
            {
                SetSymbol(_symbolMatrix[row, SpreadPosition], HelicopterSymbolId);
            }

            _spreadReels[SpreadPosition] = true;

            yield return new WaitForSeconds(0.5f);

            SpreadFinishedSignal.Dispatch();
        }

        // After the bonus the reels it held show the last result the reels hold.
        public void SetHelicopterSymbols()
        {
            Reel[] reels = GameObject.Find("_Reels").GetComponent<ReelUI>().WheelsScripts;
            for (int column = 0; column < _spreadReels.Length; column++)
            {
                if (!_spreadReels[column])
                    continue;

                _spreadReels[column] = false;

                for (int row = 0; row < Rows; row++)
                {
                    SetSymbol(_symbolMatrix[row, column], reels[column].SymbolNamesMatix[row, column]);
                }
            }
        }

        private void SetSymbol(GameObject symbol, int symbolId)
        {
            symbol.GetComponent<Symbol>().SymbolId = symbolId;

            AnimationPlayer animationPlayer = symbol.GetComponentInChildren<AnimationPlayer>();
            animationPlayer.GetComponent<Animator>().runtimeAnimatorController = GameObject.Find("_Reels").GetComponent<ReelUI>().Symbols[symbolId].Animator;
            animationPlayer.StopAnimation();
        }
    }
}
