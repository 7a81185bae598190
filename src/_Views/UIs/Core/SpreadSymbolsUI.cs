using System.Collections;
using System.Collections.Generic;
using Assets.Scripts._Views.Signals;
using Assets.Scripts.Mechanics;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Core
{
    public class SpreadSymbolsUI : strange.extensions.mediation.impl.View
    {
        private const int Rows = 3;
        private const float SpreadDelay = 0.5f;
        private const float MoveTime = 1.05f;
        private const float SpedUpMoveTime = 0.6f;
        private const float FinishSpreadDelay = 0.5f;

        private bool _speedUp;
        private List<SpreadSymbol> _spreadSymbols = new List<SpreadSymbol>();

        public SpreadFinishedSignal SpreadFinishedSignal { get; set; }

        public bool IsSpreadDelayStarted { get; private set; }
        public bool IsSpreadStarted { get; private set; }
        public bool IsSpreadFinished { get; private set; }
        public bool IsFinishSpreadDelayStarted { get; private set; }

        public void Initialize()
        {
            // Must run before a spread, since the signal is dispatched at its end.
            SpreadFinishedSignal = new SpreadFinishedSignal();
        }

        public void SpreadSymbols(byte[] scatterPositions, GameObject[,] symbolMatrix, int[,] symbolIds, int spreadSymbolId)
        {
            // A speed-up from an earlier spread does not carry over.
            _speedUp = false;
            IsSpreadFinished = false;
            StartCoroutine(Spread(scatterPositions, symbolMatrix, symbolIds, spreadSymbolId));
        }

        public void SpeedUpSpread()
        {
            _speedUp = true;
            foreach (SpreadSymbol spreadSymbol in _spreadSymbols)
            {
                if (spreadSymbol != null)
                    spreadSymbol.SpeedUp();
            }
        }

        private IEnumerator Spread(byte[] scatterPositions, GameObject[,] symbolMatrix, int[,] symbolIds, int spreadSymbolId)
        {
            IsSpreadDelayStarted = true;
            float time = 0f;
            // Ends at once when sped up; the same holds for the delay after the spread.
            while (time < SpreadDelay && !_speedUp)
            {
                time += Time.deltaTime;
                yield return null;
            }
            IsSpreadDelayStarted = false;

            IsSpreadStarted = true;
            List<GameObject> targets = new List<GameObject>();
            List<GameObject> sources = new List<GameObject>();
            _spreadSymbols = new List<SpreadSymbol>();

            // every reel marked in scatterPositions fills up with the spread symbol it holds
            for (int column = 0; column < scatterPositions.Length; column++)
            {
                // One entry per column; only the value 1 marks a reel to fill.
                if (scatterPositions[column] != 1)
                    continue;

                int sourceRow = -1;
                for (int row = 0; row < Rows; row++)
                {
                    // With several matches, the last one found (highest row index) is the source.
                    if (symbolIds[row, column] == spreadSymbolId)
                        sourceRow = row;
                }

                if (sourceRow < 0)
                    continue;

                GameObject source = symbolMatrix[sourceRow, column].GetComponentInChildren<AnimationPlayer>().gameObject;
                Vector3 start = source.transform.position - new Vector3(0, 0, 0.5f);

                for (int row = 0; row < Rows; row++)
                {
                    if (row == sourceRow)
                        continue;

                    GameObject copy = Instantiate(source, start, Quaternion.identity);
                    SpreadSymbol spreadSymbol = copy.AddComponent<SpreadSymbol>();
                    // A speed-up asked for before this copy existed still reaches it.
                    if (_speedUp)
                        spreadSymbol.SpeedUp();
                    spreadSymbol.MoveToPosition(true, start, symbolMatrix[row, column].transform.position - new Vector3(0, 0, 0.5f));
                    _spreadSymbols.Add(spreadSymbol);

                    targets.Add(symbolMatrix[row, column]);
                    sources.Add(source);
                    // The caller's symbolIds change now, before the move has finished.
                    symbolIds[row, column] = spreadSymbolId;
                }
            }

            time = 0f;
            // The limit is read each frame: speeding up after 0.8 s ends the wait at the next
            // frame, since 0.8 is already past 0.6.
            while (time < (_speedUp ? SpedUpMoveTime : MoveTime))
            {
                time += Time.deltaTime;
                yield return null;
            }

            foreach (SpreadSymbol spreadSymbol in _spreadSymbols)
            {
                if (spreadSymbol != null)
                    Destroy(spreadSymbol.gameObject);
            }

            // targets and sources share indexes; each target takes its source's animator
            // controller.
            for (int i = 0; i < targets.Count; i++)
            {
                targets[i].GetComponent<Symbol>().SymbolId = spreadSymbolId;
                AnimationPlayer target = targets[i].GetComponentInChildren<AnimationPlayer>();
                target.GetComponent<Animator>().runtimeAnimatorController = sources[i].GetComponent<Animator>().runtimeAnimatorController;
                target.StopAnimation();
            }

            IsSpreadStarted = false;
            IsSpreadFinished = true;

            IsFinishSpreadDelayStarted = true;
            time = 0f;
            while (time < FinishSpreadDelay && !_speedUp)
            {
                time += Time.deltaTime;
                yield return null;
            }
            IsFinishSpreadDelayStarted = false;

            SpreadFinishedSignal.Dispatch();
        }
    }
}
