/*
 * Drives one slot reel column built from child Symbol objects. Initialize shuffles the children,
 * lays them out in the chosen direction and subscribes to each symbol's moved signal.
 * OnSymbolMoved counts moves, raising the not-stopped and maximum-turn signals at fixed counts.
 * Once the parent container starts stopping reels, it counts NumberOfTurns down. At 3 it writes
 * the final symbols from SymbolNamesMatix; at 0 it reports the zero-based column as stopped.
 * SymbolMatix records which child object fills each row of this column.
 */
using System.Collections.Generic;
using Assets.Scripts._Views.Signals;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Helpers;
using System;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Mechanics
{
    public class Reel : MonoBehaviour
    {
        // We will wait 100 turns until we subscribe OnReelsNotStopped slot.
        private const int WaitNumberOfTurns = 100;
        // We will stop reels after MaximumNumberOfTurns.
        private const int MaximumNumberOfTurns = 250;

        /// <summary>
        /// Moves left before the reel stops; it only decreases while the container's
        /// BeginStoppingReels is set.
        /// </summary>
        public int NumberOfTurns = 10;
        public int ResetNumberOfTurns = 50;
        /// <summary>
        /// Vertical spacing between neighbouring symbols in the layout.
        /// </summary>
        public float ElementsDistance = 1.005397f;

        public ReelStoppedSignal ReelStoppedSignal { get; set; }
        public ReelNotStoppedSignal ReelNotStoppedSignal { get; set; }
        public MaximumReelTurnsSignal MaximumReelTurns { get; set; }

        public GameObject[,] SymbolMatix { get; set; }
        public int[,] SymbolNamesMatix { get; set; }

        /// <summary>
        /// When set, SetReelDirection, SetFinalSymbols and SetInitialSymbols(int, bool) leave
        /// layout and symbols untouched.
        /// </summary>
        public bool IsFixed { get; set; }

        private Symbol[] _children;

        private int _currentNumberOfTurns;

        public bool Up;

        private int _wheelId;

        private bool _stopReels;

        private float _startingElementPosition;
        
        private float _bottomElementYPosition;
 
        private List<float> endPositions;

        public float BottomElmentYPosition
        {
            get { return _bottomElementYPosition; }
        }

        // Minimal symbol for Up and maximal for Down.
        public float StartingElementPosition
        {
            get { return _startingElementPosition; }
        }

        private ReelUI reelContainer;
        private bool _setEndTextures;

        public List<float> EndPositions
        {
            get { return endPositions; }
        }

        public int WheelId
        {
            get { return _wheelId; }
        }

        public void Initialize()
        {
            ReelStoppedSignal = new ReelStoppedSignal();
            ReelNotStoppedSignal = new ReelNotStoppedSignal();
            MaximumReelTurns = new MaximumReelTurnsSignal();
            // The parent must carry a ReelUI. It supplies BeginStoppingReels, the symbol
            // definitions and the scatter click handler.
            reelContainer = gameObject.transform.parent.gameObject.GetComponent<ReelUI>();


            _children = GetComponentsInChildren<Symbol>();
            // Shuffle symbols for saving fortune :))
            _children = _children.ShuffleArray();

            // Measured before SetReelDirection moves anything, so the layout is anchored on the
            // lowest original child.
            _bottomElementYPosition = _children.Min(item => item.transform.position.y);

            // The name's last character must be a digit, or int.Parse throws. A name ending in 3
            // gives WheelId 3 and column index 2 in the matrices.
            _wheelId = int.Parse(name.Substring(name.Length - 1));

            Up = false;
            SetReelDirection(Up);

            
            for (var i = 0; i < _children.Length; i++)
            {
                _children[i].SymbolMovedSignal.AddListener(OnSymbolMoved);
                _children[i].SymbolClickedSignal.AddListener(reelContainer.OnScatterPicked);
            }

            // Restart sets the real countdown before a spin.
            NumberOfTurns = 0;

        }

        public void SetReelDirection(bool up)
        {
            if (IsFixed)
            {
                return;
            }

            Up = up;
            var elementPosition = _bottomElementYPosition;
            if (up)
            {
                // With 8 children and spacing d, going up they sit from bottom+2d down to
                // bottom-5d, and going down from bottom up to bottom+7d.
                elementPosition = _bottomElementYPosition + 2 * ElementsDistance;
            }

            endPositions = new List<float>();

            for (var i = 0; i < _children.Length; i++)
            {
                _children[i].Initialize();

				var elmentYPosition = up ? elementPosition - (i * ElementsDistance) : elementPosition + (i * ElementsDistance);
                endPositions.Add(elmentYPosition);

                _children[i].UpMove = up;
                _children[i].transform.position = new Vector3(_children[i].transform.position.x, elmentYPosition, _children[i].transform.position.z);
            }

            _startingElementPosition = up ? _children.Min(item => item.transform.position.y) : 
                _children.Max(item => item.transform.position.y);

            // Sorted lowest first. Going up, the three highest children get rows 2, 1, 0 with the
            // highest as row 0. Going down, the three lowest get rows 0, 1, 2 with the lowest as
            // row 2.
            var symSorted = _children.OrderBy(item => item.gameObject.transform.position.y).ToList();
            if (Up)
            {
                SetSymbol(symSorted, _children.Length - 3, 2, WheelId - 1);

                SetSymbol(symSorted, _children.Length - 2, 1, WheelId - 1);
                
                SetSymbol(symSorted, _children.Length - 1, 0, WheelId - 1);

            }
            else
            {
                SetSymbol(symSorted, 2, 0, WheelId - 1);
                
                SetSymbol(symSorted, 1, 1, WheelId - 1);

                SetSymbol(symSorted, 0, 2, WheelId - 1);
            }
        }

        private void OnSymbolMoved()
        {
            // Counted on every moved signal, not only while stopping.
            _currentNumberOfTurns++;

            // Equality checks make each signal fire once per spin, at 100 and 250 moves, since the
            // counter resets only when the reel stops.
            if (_currentNumberOfTurns == WaitNumberOfTurns)
            {
                ReelNotStoppedSignal.Dispatch();
            }

            if (_currentNumberOfTurns == MaximumNumberOfTurns)
            {
                MaximumReelTurns.Dispatch();
            }

            if (reelContainer.BeginStoppingReels)
            {
                NumberOfTurns--;
            }
           
            // After StopReel sets 4, the next move brings the count to 3 and writes the final
            // symbols. Three more moves reach 0.
            if (NumberOfTurns == 3 && !_setEndTextures)
            {
                SetFinalSymbols(WheelId - 1, Up);
                _setEndTextures = true;
            }

            if (NumberOfTurns == 0)
            {
                // Marks every symbol as no longer moving and clears the move counter for the next
                // spin.
                ReelStoppedSignal.Dispatch(WheelId - 1);

                for (var i = 0; i < _children.Length; i++)
                {
                    _children[i].IsMoving = false;
                }

                _currentNumberOfTurns = 0;
            }
        }

        /// <summary>
        /// Uses the children three places further along the sorted order than SetReelDirection
        /// does: 5, 4, 3 for rows 0, 1, 2 going down, and Length-6 to Length-4 going up.
        /// </summary>
        public void SetFinalSymbols(int wheelId, bool up)
        {
            if (IsFixed)
            {
                return;
            }

            var symSorted = _children.OrderBy(item => item.gameObject.transform.position.y).ToList();
            if (!up)
            {
                SetSymbol(symSorted, 5, 0, wheelId);

                SetSymbol(symSorted, 4, 1, wheelId);

                SetSymbol(symSorted, 3, 2, wheelId);
            }
            else
            {
                SetSymbol(symSorted, _children.Length - 6, 2, wheelId);

                SetSymbol(symSorted, _children.Length - 5, 1, wheelId);

                SetSymbol(symSorted, _children.Length - 4, 0, wheelId);
            }
        }

        /// <summary>
        /// Repeats the visible-row assignment from the end of SetReelDirection, reading the Up and
        /// WheelId fields.
        /// </summary>
        public void SetInitialSymbols(int wheelId, bool up)
        {
            if (IsFixed)
            {
                return;
            }

            var symSorted = _children.OrderBy(item => item.gameObject.transform.position.y).ToList();

            if (Up)
            {
                SetSymbol(symSorted, _children.Length - 3, 2, WheelId - 1);

                SetSymbol(symSorted, _children.Length - 2, 1, WheelId - 1);

                SetSymbol(symSorted, _children.Length - 1, 0, WheelId - 1);

            }
            else
            {
                SetSymbol(symSorted, 2, 0, WheelId - 1);

                SetSymbol(symSorted, 1, 1, WheelId - 1);

                SetSymbol(symSorted, 0, 2, WheelId - 1);
            }
        }

        /// <summary>
        /// Does nothing until SymbolNamesMatix is set. Otherwise it takes the symbol id at [row,
        /// column], and if that symbol has an Animator, gives its controller to the child's
        /// AnimationPlayer object and snaps it to "idle". It then stores the child in SymbolMatix,
        /// which must then be allocated.
        /// </summary>
        private void SetSymbol(List<Symbol> currenSymbolsOrderedList, int currentSymbolIndex, int rowId, int columnId)
        {

            if (SymbolNamesMatix != null)
            {

                var symbolId = SymbolNamesMatix[rowId, columnId];

                var currentTextureScript = currenSymbolsOrderedList[currentSymbolIndex].gameObject.GetComponentInChildren<AnimationPlayer>();

                currenSymbolsOrderedList[currentSymbolIndex].SymbolId = symbolId;

                if (reelContainer.Symbols[symbolId].Animator != null)
                {
                    currentTextureScript.GetComponent<Animator>().runtimeAnimatorController = reelContainer.Symbols[symbolId].Animator;
                    currentTextureScript.GetComponent<Animator>().CrossFade("idle", 0f);
                }

                SymbolMatix[rowId, columnId] = currenSymbolsOrderedList[currentSymbolIndex].gameObject;
            }
        }

        /// <summary>
        /// Records the three lowest children without touching their animators. Unlike the other
        /// methods, row 0 here is the lowest child.
        /// </summary>
        public void SetInitialSymbols()
        {
            var symSorted = _children.OrderBy(item => item.gameObject.transform.position.y).ToList();
            for (var i = 0; i < 3; i++)
            {
                SymbolMatix[i, WheelId - 1] = symSorted[i].gameObject;
            }
        }

        /// <summary>
        /// Gives the reel a new move budget and allows the final symbols to be written again.
        /// </summary>
        public void Restart()
        {
            NumberOfTurns = ResetNumberOfTurns;
            _currentNumberOfTurns = 0;
            _setEndTextures = false;
            
            for (var i = 0; i < _children.Length; i++)
            {
                _children[i].Restart();
            }
        }

        public void ResetSymbols()
        {
            _stopReels = false;
            for (var i = 0; i < _children.Length; i++)
            {
                _children[i].Reset();
            }
        }

        public void ResetStop()
        {
            _stopReels = false;
        }

        /// <summary>
        /// The _stopReels guard keeps repeated calls from restarting the four-move countdown.
        /// ResetStop, ResetSymbols and OnMouseUp clear it. Setting the container flag also starts
        /// the countdown in every other reel under the same ReelUI.
        /// </summary>
        public void StopReel()
        {
            if (_stopReels)
            {
                return;
            }

            _stopReels = true;
            reelContainer.BeginStoppingReels = true;
            NumberOfTurns = 4;
            _setEndTextures = false;
        }

        private void OnMouseUp()
        {
            _stopReels = false;
        }
    }
}
