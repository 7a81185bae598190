/*
 * Shows a win multiplier counter after a scatter result. StartCounting builds a ladder of
 * candidate multipliers, starts the scatter symbol animations and, after a 1.5 second delay in
 * ShowCounter, lets Update cycle the displayed win through that ladder at a speeding interval.
 * Once the displayed multiplier has matched the real one three times, Update stops, lights the
 * container and sparks, and FinishCounter dispatches RollinDicesFinishedSignal three seconds later
 * before HideCounter moves the container off screen. Initialize must run first so the signal
 * exists when FinishCounter fires.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Mechanics;
using Assets.Scripts.Mechanics.Animations;
using strange.extensions.mediation.impl;
using UnityEngine;
using Assets.Scripts._Views.Signals;
using UniExtensions;

namespace Assets.Scripts._Views.UIs.Core
{
    public class RollinDicesUI : View
    {
        /// <summary>
        /// Starting tick interval in seconds; Update shortens it tick by tick and restores it at
        /// the start of each lap through the ladder.
        /// </summary>
        private const float StartChangeValueTime = 0.3f;
        private const int Columns = 4;
        /// <summary>
        /// _changeValueTime counts down to the next tick; _prevChangeValueTime is the interval
        /// reloaded into it, halved after each reload while above 0.02.
        /// </summary>
        private float _changeValueTime;
        private float _prevChangeValueTime;
        private int _currentWin;
        private int _currentMultiplier;
        private int _totalBet;
        
        private GameObject[,] _symbolMatrix;
        /// <summary>
        /// Cell indices into the symbol grid, row-major with Columns cells per row; 255 marks an
        /// empty slot.
        /// </summary>
        private byte[] _scatterPositions;
        private List<int> _possibleWinMultipliers;
        private bool _isCounting;
        private TextMesh _winObject;
        private GameObject _winContainer;
        /// <summary>
        /// Index of the ladder entry shown on the next tick; wraps to 0 past the end.
        /// </summary>
        private int _multiplierIndex;
        /// <summary>
        /// Times the ladder has landed on the real multiplier; the third hit ends counting.
        /// </summary>
        private int _winCounter;

        private bool _isMoney;
        private GameObject _sparks;

        public RollinDicesFinishedSignal RollinDicesFinishedSignal { get; set; }

        public RollinDicesUI() { }

        public void Initialize()
        {
            RollinDicesFinishedSignal = new RollinDicesFinishedSignal();
        }

        public void StartCounting(GameObject[,] symbolMatrix, byte[] scatterPositions, int scatterWin, int currentMultiplier, int totalBet, bool money)
        {
            _isMoney = money;

            _changeValueTime = _prevChangeValueTime = StartChangeValueTime;
            _symbolMatrix = symbolMatrix;
            _currentWin = scatterWin;
            _currentMultiplier = currentMultiplier;
            _scatterPositions = scatterPositions;
            _totalBet = totalBet;

            _winCounter = 0;
            _multiplierIndex = 0;
            _possibleWinMultipliers = new List<int> { 1 };

            // Scatters actually present, ignoring 255 slots; four or more switches to the larger
            // ladder.
            var scatterCount = _scatterPositions.Count(item => item != 255);

            // Fewer than four scatters gives 1, 5, 10 ... 50 (11 entries); otherwise 5, 10, 20 ...
            // 500 (51 entries).
            if (scatterCount < 4)
            {
                for (var i = 5; i <= 50; i += 5)
                {
                    _possibleWinMultipliers.Add(i);
                }
            }
            else
            {
                _possibleWinMultipliers = new List<int> { 5 };
                for (var i = 10; i <= 500; i += 10)
                {
                    _possibleWinMultipliers.Add(i);
                }
            }

            _winContainer = GameObject.Find("Multiplier");
            _winObject = _winContainer.FindChild("Win").GetComponent<TextMesh>();
            // Random start point; Unity's integer Range excludes its maximum, so the last ladder
            // entry is never the start.
            _multiplierIndex = UnityEngine.Random.Range(0, _possibleWinMultipliers.Count - 1);

            // Money mode treats the bet as cents: a bet of 200 at multiplier 15 shows 3000 / 100 =
            // "30.00 €"; otherwise the raw product is shown.
            _winObject.text = _isMoney ? string.Format("{0:0.00} €", _totalBet * _possibleWinMultipliers[_multiplierIndex] / 100.0) : (_totalBet * _possibleWinMultipliers[_multiplierIndex]).ToString(CultureInfo.InvariantCulture);
            StartCoroutine(ShowCounter(1.5f));

            // Plays animation 1 on each scatter cell, e.g. item 6 maps to row 1, column 2; the
            // first 255 returns, so entries after it are not animated.
            foreach (var item in _scatterPositions)
            {
                if (item == 255)
                {
                    return;
                }

                var row = item / Columns;
                var col = item % Columns;
                var scatterSymbol = _symbolMatrix[row, col];
                scatterSymbol.GetComponentInChildren<AnimationPlayer>().PlayAnimation(1, false);
            }
        }

        void Update()
        {
            if (!_isCounting)
            {
                return;
            }

            _changeValueTime -= Time.deltaTime;

            if (_changeValueTime < 0)
            {
                var currentWinValue = _totalBet * _possibleWinMultipliers[_multiplierIndex];
                // Reload happens before halving, so the intervals run 0.3, 0.3, 0.15, 0.075,
                // 0.0375, 0.01875 and then stay at 0.01875, since halving stops once the value is
                // at or below 0.02.
                _changeValueTime = _prevChangeValueTime;

                if (_prevChangeValueTime > 0.02f)
                {
                    _prevChangeValueTime /= 2;
                }

                _winObject.text = _isMoney ? string.Format("{0:0.00} €", currentWinValue / 100.0) : currentWinValue.ToString(CultureInfo.InvariantCulture);

                // The real multiplier must appear in the ladder or counting never ends; the value
                // just shown counts as a hit, and on the third hit the display stays frozen on the
                // real win.
                if (_possibleWinMultipliers[_multiplierIndex] == _currentMultiplier)
                {
                    _winCounter++;
                    if (_winCounter > 2)
                    {
                        _isCounting = false;
                        _winContainer.GetComponent<ScatterPulse>().StartGlowing();
                        _sparks.SetActive(true);
                        StartCoroutine(FinishCounter(3f));
                    }
                }

                _multiplierIndex++;
                if (_multiplierIndex >= _possibleWinMultipliers.Count)
                {
                    _multiplierIndex = 0;
                }

                // Index 1 means a lap has just shown entry 0, so the interval resets to 0.3 and
                // every lap starts slow again.
                if (_multiplierIndex == 1)
                {
                    _changeValueTime = _prevChangeValueTime = StartChangeValueTime;
                }
            }
        }

        /// <summary>
        /// Enables Update's ticks after the delay, then looks up the sparks used when counting ends
        /// and moves the container on screen; none of this yields in between, so _sparks is set
        /// before Update can use it.
        /// </summary>
        IEnumerator ShowCounter(float time)
        {
            yield return new WaitForSeconds(time);
            _isCounting = true;
            _changeValueTime = _prevChangeValueTime = StartChangeValueTime;

            if (_winContainer == null)
            {
                yield break;
            }

            _sparks = _winContainer.FindChild("FireSparks");
            _winContainer.transform.position = new Vector3(2.55f, 0.8f, -5);
        }

        /// <summary>
        /// Dispatches before hiding, so listeners run while the container is still in place.
        /// </summary>
        IEnumerator FinishCounter(float time)
        {
            yield return new WaitForSeconds(time);
            RollinDicesFinishedSignal.Dispatch();
            HideCounter();
        }

        /// <summary>
        /// Stops the glow, hides the sparks and parks the container at x = -100, away from its
        /// shown position; relies on ShowCounter having set _sparks.
        /// </summary>
        public void HideCounter()
        {
            _winContainer.GetComponent<ScatterPulse>().StopGlowing();
            _sparks.SetActive(false);
            _winContainer.transform.position = new Vector3(-100, 0.8f, -5);
        }
    }
}
