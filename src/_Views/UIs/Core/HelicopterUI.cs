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

        public GameObject Helicopter;
        public int HelicopterSymbolId;

        private GameObject[,] _symbolMatrix;
        private int[,] _originalIds = new int[Rows, 5];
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

            for (int row = 0; row < Rows; row++)
            {
                _originalIds[row, SpreadPosition] = symbolIds[row, SpreadPosition];
            }

            StartCoroutine(Spread());
        }

        private IEnumerator Spread()
        {
            if (Helicopter != null)
            {
                Vector3 target = new Vector3(_symbolMatrix[0, SpreadPosition].transform.position.x, Helicopter.transform.position.y, Helicopter.transform.position.z);
                while (Helicopter.transform.position != target)
                {
                    Helicopter.transform.position = Vector3.MoveTowards(Helicopter.transform.position, target, FlightSpeed * Time.deltaTime);
                    yield return null;
                }
            }

            for (int row = 0; row < Rows; row++)
            {
                SetSymbol(_symbolMatrix[row, SpreadPosition], HelicopterSymbolId);
            }

            _spreadReels[SpreadPosition] = true;

            yield return new WaitForSeconds(0.5f);

            SpreadFinishedSignal.Dispatch();
        }

        public void SetHelicopterSymbols()
        {
            for (int column = 0; column < _spreadReels.Length; column++)
            {
                if (!_spreadReels[column])
                    continue;

                _spreadReels[column] = false;

                for (int row = 0; row < Rows; row++)
                {
                    SetSymbol(_symbolMatrix[row, column], _originalIds[row, column]);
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
