/*
 * Runs a slot machine's reel display in Unity. Initialize collects the child Reel components and
 * builds one three-row symbol grid that every reel shares. It also listens for each reel's stop
 * signal. StartReels clears the previous spin's effects and restarts the reels that are not fixed.
 * Once every reel reports stopped, a short coroutine announces the final grid, fills the
 * winning-symbol lists and starts bonus or scatter effects. Update then works through several
 * frame timers: it cycles the winning lines, runs delayed effects, fades the desaturation after a
 * scatter pick and counts down a symbol swap. Scatter data must be supplied through SetScatters
 * after StartReels, because StartReels clears IsScatterWin.
 */
using Assets.Scripts.Dtos.Maps;
using Assets.Scripts.Enums;
using Assets.Scripts.Helpers;
using Assets.Scripts.Mechanics;
using Assets.Scripts.Mechanics.Animations;
using Assets.Scripts._Views.Signals;
using SmartLocalization;
using strange.extensions.mediation.impl;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UniExtensions;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts._Views.UIs.Core
{
    public class ReelUI : View
    {
        /// <summary>
        /// Grid of symbol objects indexed [row, reel], with three rows and one column per reel. The
        /// same array instance is handed to every Reel in Initialize, and all position lookups here
        /// read from it.
        /// </summary>
        public GameObject[,] SymbolMatix { get; set; }
        /// <summary>
        /// Built by FillWinningSymbols from WinningSymbolPositionsPerLine. Each inner list holds
        /// the symbol objects of one winning line, in the same order as the position lists.
        /// </summary>
        public List<List<GameObject>> WinningSymbolsPerLine { get; set; }
        /// <summary>
        /// Each inner list holds flat grid positions computed as row * reelCount + column. Entries
        /// of -1 are skipped when the lists are turned into objects.
        /// </summary>
        public List<List<int>> WinningSymbolPositionsPerLine { get; set; }
        /// <summary>
        /// One value per winning line, in the same order as WinningSymbolPositionsPerLine. Update
        /// subtracts one from it to pick the frame texture for that line.
        /// </summary>
        public List<int> Lines { get; set; }
        
        /// <summary>
        /// One flag per entry of _reels, in the same order. A spin counts as finished only when
        /// every flag is true.
        /// </summary>
        private List<bool> _reelsStopped;


        public List<GameObject> ScatterSymbols { get; set; }

        public WinningShownSignal WinningShownSignal { get; set; }
        public AllWinningsShownSignal AllWinningsShownSignal { get; set; }
        public AllReelsStoppedSignal AllReelsStoppedSignal { get; set; }
        public ScatterPickedSignal ScatterPickedSignal { get; set; }
        public ScatterStartedSignal ScatterStartedSignal { get; set; }

        public bool BeginStoppingReels { get; set; }
        public bool IsWin { get; set; }
        public bool PlayBonusAnimation { get; set; }
        public bool LoopWinnings { get; set; }
        public bool AllWinningsShown { get; set; }

        /// <summary>
        /// Seconds each winning line stays highlighted before Update moves on to the next one.
        /// </summary>
        private const float StartSwitchTime = 1.5f;
        /// <summary>
        /// Value _hideSymbolDelay is reset to. At zero, the symbol swap happens on the first Update
        /// after the countdown starts.
        /// </summary>
        private const float HideSymbolDelay = 0.0f;
        
        private const float DelayedScatterTime = 7f;
        private const float DelayedBonusAnimationsTime = 7f;

        public SymbolGraphics[] Symbols;
        public Sprite[] SymbolSprites;
        public Texture2D[] SymbolFrames;
        public int BonusSymbolId;
        public int ScatterSymbolId;
        public int SpecificBonusSymbolId;

        #region Private Fields

        private Reel[] _reels;
        private bool _isScatterWin;
        /// <summary>
        /// Flat grid positions of the scatter symbols, using the same row * reelCount + column
        /// layout. Entries equal to 255 are skipped.
        /// </summary>
        private byte[] _scatterPositions;
        /// <summary>
        /// Values shown on the scatters the player did not pick. They are read from the end of the
        /// array backwards, after any trailing 255 entries are dropped.
        /// </summary>
        private byte[] _scatterMultipliers;
        /// <summary>
        /// Value shown on the scatter the player picked.
        /// </summary>
        private int _scatterMultiplier;
        private bool _isScatterPicked;
        private bool _resetScatter;

        /// <summary>
        /// Countdown in seconds until the next winning line is shown. It is set to 0 by
        /// SetWinnings, so the first line appears on the next Update.
        /// </summary>
        private float _time;
        /// <summary>
        /// Number of line highlights shown so far in this spin. Modulo the line count, it gives the
        /// line to highlight next.
        /// </summary>
        private int _counter;

        private bool _startSwitchingWinnings;

        private List<GameObject> _bonusSymbols;
        private List<GameObject> _specificSymbols;

        private float _endFramePositionZ = -2.0f;

        private bool _hideSymbol;
        private bool _startHideCountdown;
        private float _hideSymbolDelay;
        private int _hideSymbolId;

        private bool _delayedScatter;
        private float _delayedScatterTime;

        private bool _delayedBonusAnimations;
        private float _delayedBonusAnimationsTime;

        /// <summary>
        /// Depth of a symbol frame at rest, read from the first grid cell in Initialize. The reset
        /// methods move frames back to this depth.
        /// </summary>
        private float _startFramePositionZ;
        #endregion

        /// <summary>
        /// Reel id of the last picked scatter, sent with ScatterPickedSignal.
        /// </summary>
        public int ReelID;

        public Reel[] WheelsScripts
        {
            get { return _reels; }
        }

        public bool IsScatterWin
        {
            get
            {
                return _isScatterWin;
            }

            set
            {
                _isScatterWin = value;
            }
        }

        public float StartFramePositionZ
        {
            get { return _startFramePositionZ; }
            set
            {
                _startFramePositionZ = value;
            }
        }

        public JackpotTypeEnum Jackpot { get; set; }

        public bool IsInAutoPlay { get; set; }

        public bool Cleaned { get; set; }

        /// <summary>
        /// Must run before any other method, because it creates _reels, SymbolMatix, _reelsStopped
        /// and every signal that the rest of the class uses.
        /// </summary>
        public void Initialize(int[,] symbolNamesMatrix)
        {
            BeginStoppingReels = false;
            _time = 0.0f;

            _reelsStopped = new List<bool>();
            _reels = GetComponentsInChildren<Reel>();
            // Rows are fixed at three. Columns match the number of Reel components found under
            // this object.
            SymbolMatix = new GameObject[3, _reels.Length];
            
            foreach (Reel reelScript in _reels)
            {
                reelScript.SymbolMatix = SymbolMatix;
                reelScript.SymbolNamesMatix = symbolNamesMatrix;
                reelScript.Initialize();
                // Every reel reports its stop through ReelStopped, which collects these reports so
                // the next step waits for all of them.
                reelScript.ReelStoppedSignal.AddListener((reelId) => ReelStopped(reelId));
                _reelsStopped.Add(false);
            }

            // SymbolMatix[0, 0] is read only after every reel has been initialized with the shared
            // array. Its Frame child's depth becomes the rest depth for all frames.
            var frame = SymbolMatix[0, 0].FindChild("Frame");
            if (frame != null)
            {
                _startFramePositionZ = frame.transform.position.z;
            }

            WinningShownSignal = new WinningShownSignal();
            this.ScatterPickedSignal = new ScatterPickedSignal();
            this.ScatterStartedSignal = new ScatterStartedSignal();
            this.AllWinningsShownSignal = new AllWinningsShownSignal();
            this.AllReelsStoppedSignal = new AllReelsStoppedSignal();

            WinningSymbolsPerLine = new List<List<GameObject>>();
        }

        // Update is called once per frame
        void Update()
        {
            // Each delayed action counts frame time down and fires once when its timer drops below
            // zero. It then clears its flag and rearms the timer to the full delay.
            if (_delayedBonusAnimations)
            {
                _delayedBonusAnimationsTime -= Time.deltaTime;
                if (_delayedBonusAnimationsTime < 0)
                {
                    StartBonusAnimations();
                    _delayedBonusAnimations = false;
                    _delayedBonusAnimationsTime = DelayedBonusAnimationsTime;
                }
            }

            if (_delayedScatter)
            {
                _delayedScatterTime -= Time.deltaTime;
                if (_delayedScatterTime < 0)
                {
                    this.StartScatter();
                    _delayedScatter = false;
                    _delayedScatterTime = DelayedScatterTime;
                }
            }

            if (_startSwitchingWinnings)
            {
                // This return leaves the whole Update, so in that frame the scatter fade and the
                // hide countdown below are skipped as well.
                if (WinningSymbolPositionsPerLine == null || WinningSymbolPositionsPerLine.Count == 0)
                {
                    return;
                }

                if (_time <= 0.0f)
                {
                    _time = StartSwitchTime;

                    int lineId = _counter % WinningSymbolPositionsPerLine.Count;

                    // Runs once per spin, on the first pass after every line has been shown.
                    // AllWinningsShown is cleared again only in StartReels. Bonus animations and
                    // the scatter start from here when there are winning lines.
                    if (_counter >= WinningSymbolPositionsPerLine.Count && !AllWinningsShown)
                    {
                        AllWinningsShown = true;
                        AllWinningsShownSignal.Dispatch();

                        if (PlayBonusAnimation)
                        {
                            if (WinningSymbolPositionsPerLine != null && WinningSymbolPositionsPerLine.Count > 0)
                            {
                                StartBonusAnimations();
                            }
                        }

                        if (this.IsScatterWin)
                        {
                            if (WinningSymbolPositionsPerLine != null && WinningSymbolPositionsPerLine.Count > 0)
                            {
                                StartScatter();
                            }
                        }

                    }

                    if ((_counter >= WinningSymbolPositionsPerLine.Count) && !LoopWinnings)
                    {
                        _startSwitchingWinnings = false;
                        return;
                    }

                    if (WinningSymbolPositionsPerLine != null
                        && (((_counter >= WinningSymbolPositionsPerLine.Count) && !LoopWinnings) ||
                            ((_counter >= WinningSymbolPositionsPerLine.Count) && IsInAutoPlay)))
                    {
                        _startSwitchingWinnings = false;
                    }
                    else
                    {
                        if (WinningSymbolPositionsPerLine != null && WinningSymbolPositionsPerLine.Count > 0)
                        {
                            // Puts every winning frame back at depth 5 with the first texture
                            // before the current line's frames are raised.
                            ResetFrames();
                        }

                        for (int i = 0; i < WinningSymbolsPerLine.Count; i++)
                        {
                            var winningLine = WinningSymbolsPerLine[i];
                            for (int j = 0; j < winningLine.Count; j++)
                            {
                                // move the winning symbol back behind the reels:
                                var winningSymbol = winningLine[j];
                                winningSymbol.transform.position = new Vector3(winningSymbol.transform.position.x, winningSymbol.transform.position.y, 0f);
                            }
                        }

                        // move the singled out symbol to front
                        for (int i = 0; i < WinningSymbolsPerLine.Count; i++)
                        {
                            var winningLine = WinningSymbolsPerLine[i];
                            for (int j = 0; j < winningLine.Count; j++)
                            {
                                var symbol = winningLine[j];
                                // Only the line chosen by lineId is raised. Symbols in the other
                                // lines keep depth 0 from the loop above.
                                if (i == lineId)
                                {
                                    Pulsate pulsate = symbol.GetComponent<Pulsate>();
                                    if (pulsate != null)
                                    {
                                        pulsate.Play();
                                    }

                                    var symbolTransform = symbol.FindChild("Symbol");
                                    var symbolAnimationPlayer = symbolTransform.GetComponent<AnimationPlayer>();
                                    symbolAnimationPlayer.PlayAnimation(AnimationType.Winning, true);

                                    var frameTransform = symbol.FindChild("Frame");
                                    if (frameTransform != null)
                                    {
                                        // Line values are treated as one-based. For example, a
                                        // value of 4 selects SymbolFrames[3]. Values past the end
                                        // of the array use SymbolFrames[0].
                                        int lineIndex = Lines[lineId] - 1;
                                        if (lineIndex < SymbolFrames.Length)
                                        {
                                            frameTransform.GetComponent<Renderer>().material.mainTexture = SymbolFrames[lineIndex];
                                        }
                                        else
                                        {
                                            frameTransform.GetComponent<Renderer>().material.mainTexture = SymbolFrames[0];
                                        }
                                        // The frame is placed 0.01 lower in z than the Symbol
                                        // child, which layers it against that child.
                                        frameTransform.transform.position = new Vector3(frameTransform.transform.position.x, frameTransform.transform.position.y, symbolTransform.transform.position.z - 0.01f);
                                    }

                                    symbol.transform.position = new Vector3(symbol.transform.position.x, symbol.transform.position.y, -1.5f);
                                }
                            }
                        }

                        // The symbol id sent with the signal comes from the last list in
                        // WinningSymbolsPerLine, not from the highlighted line. It is the first
                        // symbol in that list whose id is not -1, or -1 if there is none.
                        var firstSymbolInWinningCombo = WinningSymbolsPerLine[WinningSymbolsPerLine.Count - 1].FirstOrDefault(item => item.GetComponent<Symbol>().SymbolId != -1);
                        int winningSymbolId = -1;
                        if (firstSymbolInWinningCombo != null)
                        {
                            winningSymbolId = firstSymbolInWinningCombo.GetComponent<Symbol>().SymbolId;
                        }

                        WinningShownSignal.Dispatch(lineId, winningSymbolId);
                        _counter++;
                    }
                }
                else
                {
                    _time -= Time.deltaTime;
                }
            }
            // Set by OnScatterPicked. StartScatter sets the desaturation to 1.0, and lowering it
            // by 0.05 each frame clears it in about 21 frames, depending on float rounding. After
            // that, every scatter transform returns to layer 8, undoing the layer 11 set by
            // StartScatter.
            if (_resetScatter)
            {
                DesaturateEffect.desaturateAmount -= 0.05f;
                if (DesaturateEffect.desaturateAmount < 0)
                {
                    DesaturateEffect.desaturateAmount = 0;
                    _resetScatter = false;
                    for (int i = 0; i < ScatterSymbols.Count; i++)
                    {
                        var scatterSymbol = ScatterSymbols[i];
                        foreach (var t in scatterSymbol.GetComponentsInChildren<Transform>())
                        {
                            t.gameObject.layer = 8;
                        }
                    }
                }
            }

            // Started by StartReels only after HideSymbol has been called, and runs once. It
            // affects only the reels at index 1 and 3. There, symbols with the stored id get the
            // animator controller of Symbols[1] and their animation is stopped.
            if (_startHideCountdown)
            {
                _hideSymbolDelay -= Time.deltaTime;
                if (_hideSymbolDelay < 0)
                {
                    _startHideCountdown = false;
                    _hideSymbol = false;
                    _hideSymbolDelay = HideSymbolDelay;

                    for (int l = 0; l < _reels.Length; l++)
                    {
                        if (l == 1 || l == 3)
                        {
                            var reel = _reels[l];
                            foreach (var symbol in reel.GetComponentsInChildren<Symbol>())
                            {
                                if (symbol.SymbolId == _hideSymbolId)
                                {
                                    symbol.gameObject.FindChild("Symbol").GetComponent<Animator>().runtimeAnimatorController = Symbols[1].Animator;
                                    var player = symbol.GetComponentInChildren<AnimationPlayer>();
                                    player.StopAnimation();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the previous spin's line cycling, scatter state, glow, frames and bonus effects
        /// before any reel moves. Because this clears IsScatterWin, scatter data for the new spin
        /// has to be set afterwards.
        /// </summary>
        public void StartReels()
        {
            AllWinningsShown = false;
            _startSwitchingWinnings = false;
            Cleaned = false;

            if (_hideSymbol)
            {
                _startHideCountdown = true;
            }
            
            this.ResetScatter();
            this.ResetScatterGlow();
            ResetFrames();
            ResetBonusAnimations();
            ResetSpecificAnimations();

            for (int i = 0; i < _reels.Length; i++)
            {
                // Fixed reels are marked stopped right away, so the all-stopped check in
                // ReelStopped waits only for the reels that were restarted.
                if (!_reels[i].IsFixed)
                {
                    _reels[i].Restart();
                    _reelsStopped[i] = false;
                    BeginStoppingReels = false;
                }
                else
                {
                    _reelsStopped[i] = true;
                }
            }
        }

        /// <summary>
        /// Every reel is told to stop, whatever index is passed.
        /// </summary>
        public void StopReel(int? index)
        {
            //fast stop all wheels
            for (int i = 0; i < _reels.Length; i++)
            {
                _reels[i].StopReel();
            }
        }

        /// <summary>
        /// Calls ResetStop on each reel before StopReel.
        /// </summary>
        public void ForceStopReels()
        {
            for (int i = 0; i < _reels.Length; i++)
            {
                _reels[i].ResetStop();
                _reels[i].StopReel();
            }
        }

        /// <summary>
        /// reelId is used directly as an index into _reelsStopped, so reel ids must follow the
        /// order of _reels. The completion step starts only once every flag is true.
        /// </summary>
        public void ReelStopped(int reelId)
        {
            _reelsStopped[reelId] = true;
            if (_reelsStopped.All(item => item))
            {
                StartCoroutine(DelayedReelsStopped(0.3f));
            }
        }

        #region Co-Routines
        /// <summary>
        /// After the 0.3 s wait, things happen in this order: the final grid is announced, line
        /// cycling is armed if IsWin, and the line objects are filled. This all happens in one
        /// frame, so Update already sees the filled lists when it shows the first line.
        /// </summary>
        private IEnumerator DelayedReelsStopped(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            this.AllReelsStoppedSignal.Dispatch(SymbolMatix);
            this.StartSwitchingWinnings();

            // With no winning lines, Update never reaches the end-of-pass branch, so bonus
            // animations start here instead.
            if (PlayBonusAnimation && (Lines == null || Lines.Count == 0))
            {
                StartBonusAnimations();
            }

            FillWinningSymbols();
            if (IsScatterWin)
            {
                // With winning lines, Update starts the scatter after the first full pass. Without
                // lines, it starts here, or 7 s later through Update when a jackpot is set.
                if (Lines == null || Lines.Count == 0)
                {
                    if (Jackpot != JackpotTypeEnum.None)
                    {
                        _delayedScatter = true;
                        _delayedScatterTime = DelayedScatterTime;
                    }
                    else
                    {
                        StartScatter();
                    }
                }
            }
            // Allows one new scatter pick for this spin.
            _isScatterPicked = false;
        }
        #endregion

        #region Animations

        /// <summary>
        /// Scans all three rows of every reel for BonusSymbolId. Each match plays its Winning
        /// animation, its frame is raised in front of its Symbol child, and it is recorded so
        /// ResetBonusAnimations can undo it. Each call replaces the list.
        /// </summary>
        public void StartBonusAnimations()
        {
            _bonusSymbols = new List<GameObject>();
            for (int rowIndex = 0; rowIndex < 3; rowIndex++)
            {
                for (int reelIndex = 0; reelIndex < _reels.Length; reelIndex++)
                {
                    Symbol visSymbol = SymbolMatix[rowIndex, reelIndex].GetComponent<Symbol>();
                    if (visSymbol.SymbolId == BonusSymbolId)
                    {
                        SymbolMatix[rowIndex, reelIndex].GetComponentInChildren<AnimationPlayer>().PlayAnimation(AnimationType.Winning, false);
                        _bonusSymbols.Add(SymbolMatix[rowIndex, reelIndex]);

                        var frameTransform = SymbolMatix[rowIndex, reelIndex].FindChild("Frame");
                        if (frameTransform != null)
                        {
                            frameTransform.GetComponent<Renderer>().material.mainTexture = SymbolFrames[0];
                            frameTransform.transform.position = new Vector3(frameTransform.transform.position.x, frameTransform.transform.position.y, SymbolMatix[rowIndex, reelIndex].FindChild("Symbol").transform.position.z - 0.01f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like the bonus scan, but for SpecificBonusSymbolId. Each match is moved to depth -1.5
        /// and its frame is set to _endFramePositionZ, which is -2.
        /// </summary>
        public void StartSpecificAnimation()
        {

            _specificSymbols = new List<GameObject>();
            for (int rowIndex = 0; rowIndex < 3; rowIndex++)
            {
                for (int reelIndex = 0; reelIndex < _reels.Length; reelIndex++)
                {
                    Symbol visSymbol = SymbolMatix[rowIndex, reelIndex].GetComponent<Symbol>();
                    if (visSymbol.SymbolId == SpecificBonusSymbolId)
                    {
                        SymbolMatix[rowIndex, reelIndex].GetComponentInChildren<AnimationPlayer>().PlayAnimation(AnimationType.Winning, true);
                        SymbolMatix[rowIndex, reelIndex].transform.position = new Vector3(SymbolMatix[rowIndex, reelIndex].transform.position.x, SymbolMatix[rowIndex, reelIndex].transform.position.y, -1.5f);

                        var frameTransform = SymbolMatix[rowIndex, reelIndex].FindChild("Frame");
                        if (frameTransform != null)
                        {
                            frameTransform.GetComponent<Renderer>().material.mainTexture = SymbolFrames[0];
                            frameTransform.transform.position = new Vector3(frameTransform.transform.position.x, frameTransform.transform.position.y, this._endFramePositionZ);
                        }
                        _specificSymbols.Add(SymbolMatix[rowIndex, reelIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Stops the animations recorded by the last StartBonusAnimations and returns their frames
        /// to the rest depth from Initialize. Nothing happens when that list is null or empty.
        /// </summary>
        private void ResetBonusAnimations()
        {
            if (_bonusSymbols != null && _bonusSymbols.Count > 0)
            {
                foreach (var bonusSymbol in _bonusSymbols)
                {
                    bonusSymbol.GetComponentInChildren<AnimationPlayer>().StopAnimation();
                    var frameTransform = bonusSymbol.FindChild("Frame");
                    if (frameTransform != null)
                    {
                        frameTransform.transform.position = new Vector3(frameTransform.transform.position.x, frameTransform.transform.position.y, this._startFramePositionZ);
                    }
                }
            }
        }

        private void ResetSpecificAnimations()
        {
            if (_specificSymbols != null && _specificSymbols.Count > 0)
            {
                foreach (var bonusSymbol in _specificSymbols)
                {
                    bonusSymbol.GetComponentInChildren<AnimationPlayer>().StopAnimation();
                    var frameTransform = bonusSymbol.FindChild("Frame");
                    if (frameTransform != null)
                    {
                        frameTransform.transform.position = new Vector3(frameTransform.transform.position.x, frameTransform.transform.position.y, this._startFramePositionZ);
                    }
                }
            }
        }

        public void ResetSymbols()
        {
            for (int i = 0; i < _reels.Length; i++)
            {
                _reels[i].ResetSymbols();
            }
        }

        /// <summary>
        /// Destroys the copy that OnScatterPicked made. Unity names an instantiated copy after its
        /// source with "(Clone)" appended, which is the name searched for here.
        /// </summary>
        public void ResetScatterGlow()
        {
            var glowScatter = GameObject.Find("PickedScatter(Clone)");
            if (glowScatter != null)
                Destroy(glowScatter);
        }

        /// <summary>
        /// Does nothing unless IsWin is true. The counter restarts, but _time is left as it is, so
        /// SetWinnings determines how soon the first line shows.
        /// </summary>
        public void StartSwitchingWinnings()
        {
            if (IsWin)
            {
                _startSwitchingWinnings = true;
                _counter = 0;
            }
        }

        /// <summary>
        /// Turns flat positions into grid objects. For example, with 5 reels, position 7 gives row
        /// 7 / 5 = 1 and column 7 % 5 = 2. A position of -1 is skipped, so an inner list can be
        /// shorter than its position list.
        /// </summary>
        public void FillWinningSymbols()
        {
            WinningSymbolsPerLine = new List<List<GameObject>>();
            if (WinningSymbolPositionsPerLine != null)
                for (int i = 0; i < WinningSymbolPositionsPerLine.Count; i++)
                {
                    List<GameObject> winningLine = new List<GameObject>();
                    for (int j = 0; j < WinningSymbolPositionsPerLine[i].Count; j++)
                    {
                        int symbolPosition = WinningSymbolPositionsPerLine[i][j];
                        if (symbolPosition != -1)
                        {
                            int row = symbolPosition / _reels.Length;
                            int column = symbolPosition % _reels.Length;

                            GameObject visSymbol = SymbolMatix[row, column];
                            winningLine.Add(visSymbol);
                        }
                    }
                    WinningSymbolsPerLine.Add(winningLine);
                }
        }

        /// <summary>
        /// Only gives each reel the new id matrix. Nothing on screen changes here.
        /// </summary>
        public void SetSymbols(int[,] symbolIdsMatrix)
        {
            for (int reelId = 0; reelId < _reels.Length; reelId++)
            {
                Reel reelScript = _reels[reelId];
                reelScript.SymbolNamesMatix = symbolIdsMatrix;
            }
        }

        /// <summary>
        /// With an empty lines list, nothing is stored or reset. Otherwise the line data is
        /// replaced, cycling is paused, and _time and _counter are zeroed for the next
        /// StartSwitchingWinnings.
        /// </summary>
        public void SetWinnings(List<List<int>> winnings, List<int> lines)
        {
            if (lines.Count == 0)
                return;

            this.WinningSymbolPositionsPerLine = winnings;

            this.Lines = lines;

            _startSwitchingWinnings = false;
            _time = 0.0f;
            _counter = 0;
        }

        /// <summary>
        /// Uses the WinningSymbolsPerLine filled most recently. Every Frame child gets the first
        /// texture and is pushed to depth 5.
        /// </summary>
        public void ResetFrames()
        {
            for (int i = 0; i < WinningSymbolsPerLine.Count; i++)
            {
                var winningLine = WinningSymbolsPerLine[i];
                for (int j = 0; j < winningLine.Count; j++)
                {
                    var symbol = winningLine[j];

                    var frameTransform = symbol.FindChild("Frame");
                    if (frameTransform != null)
                    {
                        frameTransform.GetComponent<Renderer>().material.mainTexture = SymbolFrames[0];
                        frameTransform.transform.position = new Vector3(frameTransform.transform.position.x, frameTransform.transform.position.y, 5f);
                    }
                }
            }
        }

        /// <summary>
        /// Marks this spin as a scatter win. It must be called after StartReels, which clears the
        /// flag.
        /// </summary>
        public void SetScatters(byte[] scatterPositions, byte[] scatterMultipliers, int scatterMultiplier)
        {
            this.IsScatterWin = true;
            _scatterPositions = scatterPositions;
            _scatterMultipliers = scatterMultipliers;
            _scatterMultiplier = scatterMultiplier;
        }

        /// <summary>
        /// Uses the same row and column layout as FillWinningSymbols. For example, with 5 reels,
        /// position 12 gives row 2 and column 2. Each scatter shows its pick prompt, moves to layer
        /// 11 with its frame on layer 12, and is collected in ScatterSymbols for the pick.
        /// </summary>
        public void StartScatter()
        {
            ScatterSymbols = new List<GameObject>();
            foreach (var scatterPosition in _scatterPositions)
            {
                // 255 marks an unused scatter slot.
                if (scatterPosition == 255)
                    continue;

                int row = scatterPosition / _reels.Length;
                int column = scatterPosition % _reels.Length;

                var scatterSymbol = SymbolMatix[row, column];
                var visSymbol = scatterSymbol.GetComponent<Symbol>();
                visSymbol.IsScatter = true;
                visSymbol.ShowPickMeText();

                var symbolTransforms = scatterSymbol.GetComponentsInChildren<Transform>();
                foreach (var symbolTransform in symbolTransforms)
                {
                    symbolTransform.gameObject.layer = 11;
                }

                var animator = scatterSymbol.GetComponentInChildren<Animator>();
                animator.CrossFade("anim1", 0);

                var frameTransform = scatterSymbol.FindChild("Frame");
                frameTransform.gameObject.layer = 12;
                frameTransform.transform.position = new Vector3(frameTransform.transform.position.x, frameTransform.transform.position.y, SymbolMatix[row, column].FindChild("Symbol").transform.position.z - 0.01f);

                ScatterSymbols.Add(scatterSymbol);
            }

            this.ScatterStartedSignal.Dispatch();
            // Desaturates the scene. The fade in Update restores it after a pick.
            DesaturateEffect.desaturateAmount = 1.0f;
        }

        /// <summary>
        /// Acts only on the first pick while a scatter win is active, and only when the clicked
        /// object is a scatter. Later clicks are ignored until DelayedReelsStopped clears
        /// _isScatterPicked.
        /// </summary>
        public void OnScatterPicked(GameObject clickedObject, bool isScatterSymbol, int symbolId)
        {
            if (!_isScatterPicked)
            {
                if (IsScatterWin)
                {
                    if (isScatterSymbol)
                    {
                        _isScatterPicked = true;

                        // Copies the scene object named "PickedScatter" and places it 0.2 lower in
                        // z than the clicked scatter. ResetScatterGlow finds this copy by its
                        // clone name and removes it on the next spin.
                        var glowingScatter = GameObject.Instantiate(GameObject.Find("PickedScatter"));
                        if (glowingScatter != null)
                        {
                            glowingScatter.transform.position = clickedObject.transform.position - new Vector3(0, 0, 0.2f);
                            glowingScatter.GetComponent<ScatterPulse>().StartGlowing();
                        }

                        clickedObject.GetComponentInChildren<AnimationPlayer>().PlayAnimation(AnimationType.Picked, false);

                        // A stack built from an array pops its last element first. Trailing 255
                        // entries are therefore dropped first, and the remaining multipliers go to
                        // the unpicked scatters from the end of the array backwards.
                        Stack<byte> randomScatters = new Stack<byte>(_scatterMultipliers);
                        while (randomScatters.Peek() == 255)
                        {
                            randomScatters.Pop();
                        }

                        for (int i = 0; i < ScatterSymbols.Count; i++)
                        {
                            // The picked scatter shows _scatterMultiplier. Each other scatter
                            // takes the next value from the stack, in ScatterSymbols order.
                            string text = ReferenceEquals(ScatterSymbols[i], clickedObject)
                                ? _scatterMultiplier.ToString(CultureInfo.InvariantCulture)
                                : randomScatters.Pop().ToString(CultureInfo.InvariantCulture);


                            var visSymbol = ScatterSymbols[i].GetComponent<Symbol>();
                            if (!ReferenceEquals(ScatterSymbols[i], clickedObject))
                            {
                                visSymbol.GetComponentInChildren<AnimationPlayer>().StopAnimation();
                            }
                            else
                            {
                                ReelID = visSymbol.ReelID;
                            }
                            visSymbol.ShowScatterText(text);
                            visSymbol.HidePickMeText();
                        }

                        // Starts the desaturation fade in Update, then reports the picked
                        // scatter's reel.
                        _resetScatter = true;
                        ScatterPickedSignal.Dispatch(this.ReelID);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the scatter flag first. That means it must run before SetScatters for a new spin.
        /// If no scatter was ever started, nothing else is reset.
        /// </summary>
        public void ResetScatter()
        {
            IsScatterWin = false;

            if (ScatterSymbols == null)
                return;

            for (int i = 0; i < ScatterSymbols.Count; i++)
            {
                GameObject scatterSymbol = ScatterSymbols[i];
                scatterSymbol.GetComponentInChildren<AnimationPlayer>().StopAnimation();

                var visSymbol = scatterSymbol.GetComponent<Symbol>();
                visSymbol.HideScatterText();

                var frameTransform = scatterSymbol.FindChild("Frame");
                frameTransform.transform.position = new Vector3(frameTransform.transform.position.x, frameTransform.transform.position.y, _startFramePositionZ);
            }
        }

        /// <summary>
        /// Only reels at odd indexes, such as 1 and 3, get the new direction.
        /// </summary>
        public void ChangeReelDirection(bool isBonus)
        {
            for (int i = 0; i < _reels.Length; i++)
            {
                var reel = _reels[i];
                if (i % 2 != 0)
                {
                    reel.SetReelDirection(isBonus);
                }
            }
        }

        /// <summary>
        /// Changes the frame texture of every Symbol component under every reel, not only those in
        /// the visible grid.
        /// </summary>
        public void ChangeSymbolFrames(bool isBonus)
        {
            for (int i = 0; i < _reels.Length; i++)
            {
                var reel = _reels[i];
                var symbols = reel.GetComponentsInChildren<Symbol>();
                for (int j = 0; j < symbols.Length; j++)
                {
                    symbols[j].ChangeFrameTexture(isBonus);
                }
            }
        }

        /// <summary>
        /// Only stores the request. The next StartReels starts the countdown that Update turns into
        /// the animator swap.
        /// </summary>
        public void HideSymbol(int id)
        {
            _hideSymbol = true;
            _hideSymbolId = id;
        }

        /// <summary>
        /// Stops line cycling and undoes frames and bonus effects before the reels reset their
        /// symbols. Scatter state is left for StartReels to clear.
        /// </summary>
        public void Cleanup()
        {
            _startSwitchingWinnings = false;

            ResetFrames();

            ResetBonusAnimations();
            ResetSpecificAnimations();

            ResetSymbols();
        }

        /// <summary>
        /// Gives each reel the matrix and then calls SetFinalSymbols with that reel's index.
        /// </summary>
        public void SetMatrix(int[,] noWinMatrix)
        {
            for (int i = 0; i < _reels.Length; i++)
            {
                _reels[i].SymbolNamesMatix = noWinMatrix;
                _reels[i].SetFinalSymbols(i, true);
            }
        }

        /// <summary>
        /// Does not store the matrix in the reels. Each visible sprite is set directly to the first
        /// sprite of Symbols[id], where id is read as noWinMatrix[row, reel], so every id must be a
        /// valid index into Symbols.
        /// </summary>
        public void SetInitialMatrix(int[,] noWinMatrix)
        {
            for (int i = 0; i < _reels.Length; i++)
            {
                _reels[i].SetInitialSymbols();
            }
            for (int row = 0; row < 3; row++)
            {
                for (int reel = 0; reel < _reels.Length; reel++)
                {
                    SymbolMatix[row, reel].FindChild("Symbol").GetComponent<SpriteRenderer>().sprite = Symbols[noWinMatrix[row, reel]].SymbolSprites[0];
                }
            }
        }

        /// <summary>
        /// Gives each reel the matrix and then calls SetInitialSymbols with that reel's index.
        /// </summary>
        public void SetRecallMatrix(int[,] recallMatrix)
        {
            for (int i = 0; i < _reels.Length; i++)
            {
                _reels[i].SymbolNamesMatix = recallMatrix;
                _reels[i].SetInitialSymbols(i, true);
            }
        }
        #endregion
    }
}
