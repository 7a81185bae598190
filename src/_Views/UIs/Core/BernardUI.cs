/*
 * Runs a pick-two bonus on the reel grid behind a fading transition screen. Setup saves each
 * cell's animator and starts a fade-in. Update steps the screen's alpha every frame. A fade-in
 * that completes while the Setup flag is set gives every row its bonus animator and makes the
 * bottom row pickable; one that completes later restores the saved animators and dispatches
 * ScatterPickedSignal with 0. Initialize must run first, so symbol clicks reach OnSymbolClicked
 * and the signal exists. After StartBernardPicking, two clicks on different reels reveal
 * winnings[0] and winnings[1] with animations and coins, the other values follow three seconds
 * later, and two seconds after that the screen fades in again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Helpers;
using Assets.Scripts.Mechanics;
using Assets.Scripts._Views.Signals;
using UnityEngine;
using strange.extensions.mediation.impl;
using UniExtensions;

namespace Assets.Scripts._Views.UIs.Core
{
    public class BernardUI : View
    {
        /// <summary>
        /// The grid is 3 rows by 5 reel columns. Every loop over _symbolMatrix, _previousAnimators
        /// and the bottom row uses these sizes.
        /// </summary>
        private const int Rows = 3;
        private const int Cols = 5;

        /// <summary>
        /// Setup sets this and SetSymbols clears it. It decides which branch Update takes when a
        /// fade-in completes.
        /// </summary>
        private bool _isStarting;
        /// <summary>
        /// Cell GameObjects indexed [row, column]. Row 2 is the bottom row that carries the pick
        /// texts; row 1 is the middle row where coins spawn.
        /// </summary>
        private GameObject[,] _symbolMatrix;
        /// <summary>
        /// Animator controllers captured in Setup before SetSymbols overwrites them, so
        /// ResetSymbols can put the original symbols back.
        /// </summary>
        private RuntimeAnimatorController[,] _previousAnimators;
        /// <summary>
        /// Only ever set to true here. Until StartBernardPicking sets it, OnSymbolClicked ignores
        /// every click.
        /// </summary>
        private bool _isPickingStarted;

        /// <summary>
        /// WheelId of the first picked reel, or -1 when none. Subtracting 1 gives its column in
        /// _symbolMatrix, so WheelId is treated as one-based.
        /// </summary>
        private int _pickedReel1;
        private int _pickedReel2;
        private bool _pickedFirstReel;
        private bool _pickedSecondReel;
        /// <summary>
        /// Number of picks accepted so far (0, 1 or 2). It makes each reveal block in
        /// OnSymbolClicked run once.
        /// </summary>
        private int pickedBoxNumber;

        /// <summary>
        /// Update polls these flags and moves _alpha by 0.05 each frame while one is set.
        /// </summary>
        private bool _fadeOut;
        private bool _fadeIn;
        private float _startPosition;
        private float _endPosition;
        private float _frontPosition;
        private float _backPosition;
        /// <summary>
        /// Current opacity written into the renderer's material colour. It starts at 0.
        /// </summary>
        private float _alpha;

        /// <summary>
        /// winnings[0] and [1] are shown for the first and second pick; entries from index 2 go to
        /// the unpicked bottom symbols.
        /// </summary>
        private List<int> _winnings;

        private GameObject _bonus;

        /// <summary>
        /// Indexed by row: every symbol in row i gets _barrelSprites[i].Animator, so at least three
        /// entries are needed.
        /// </summary>
        public SymbolGraphics[] _barrelSprites;

        public bool IsStarting
        {
            get { return _isStarting; }
        }

        /// <summary>
        /// Created in Initialize, not in Start. It must exist before a fade-in completes outside
        /// the Setup phase.
        /// </summary>
        public ScatterPickedSignal ScatterPickedSignal;
        public FadeOutFinishedSignal FadeOutFinishedSignal;

        public GameObject coin;

        private GameObject _reels;

        protected override void Start()
        {
            FadeOutFinishedSignal = new FadeOutFinishedSignal();
            // Start begins with a fade-out. Because _alpha starts at 0, it drops below 0 on the
            // first Update, the fade ends at once and FadeOutFinishedSignal fires.
            HideBernardTransitionScreen();

            // Update moves the object named "Bonus" along with this screen, so it must exist in
            // the scene when Start runs.
            _bonus = GameObject.Find("Bonus");

            // Update uses _endPosition as the y for both fades and switches z between
            // _frontPosition (-2) and _backPosition (5).
            _startPosition = 4.777174f;
            _endPosition = 0.777174f;
            _frontPosition = -2f;
            _backPosition = 5f;

            _pickedFirstReel = false;
            _pickedSecondReel = false;

            base.Start();
        }

        private void Update()
        {
            // A fade-in brings this screen and the Bonus object forward to z -2 and raises alpha
            // by 0.05 per frame. Starting from 0, alpha passes 1.2 after about 25 frames and is
            // then clamped to 1.
            if (_fadeIn)
            {
                transform.position = new Vector3(transform.position.x, _endPosition, _frontPosition);
                _bonus.transform.position = new Vector3(_bonus.transform.position.x, _endPosition, _frontPosition);
                _alpha += 0.05f;
                if (_alpha > 1.2)
                {
                    _alpha = 1f;
                    _fadeIn = false;

                    // Before the fade-out starts, the finished fade-in either applies the bonus
                    // symbols (right after Setup) or restores the saved symbols and reports 0
                    // through ScatterPickedSignal.
                    if (!IsStarting)
                    {
                        ResetSymbols();
                        ScatterPickedSignal.Dispatch(0);
                    }
                    else
                    {
                        SetSymbols();
                    }

                    // Every completed fade-in immediately starts a fade-out, so the screen only
                    // covers the grid while the symbols change.
                    HideBernardTransitionScreen();
                }

                // Keeps the material's RGB and replaces only alpha. This runs after the completion
                // check, so the final frame writes the clamped value 1.
                GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r,
                                                GetComponent<Renderer>().material.color.g,
                                                GetComponent<Renderer>().material.color.b,
                                                _alpha);
            }

            // A fade-out pushes this screen back to z 5 and the Bonus object to z 10. It lowers
            // alpha by 0.05 per frame until alpha goes below 0, then clamps it to 0 and fires
            // FadeOutFinishedSignal.
            if (_fadeOut)
            {
                transform.position = new Vector3(transform.position.x, _endPosition, _backPosition);
                _bonus.transform.position = new Vector3(_bonus.transform.position.x, _endPosition, 10f);
                _alpha -= 0.05f;
                if (_alpha < 0)
                {
                    _alpha = 0f;
                    _fadeOut = false;
                    FadeOutFinishedSignal.Dispatch();
                }

                GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r,
                                                GetComponent<Renderer>().material.color.g,
                                                GetComponent<Renderer>().material.color.b,
                                                _alpha);
            }
        }

        /// <summary>
        /// Recreates both signals and subscribes OnSymbolClicked to the SymbolClickedSignal of
        /// every Symbol under every Reel in "_Reels". Start also creates a FadeOutFinishedSignal,
        /// so listeners must use whichever instance was assigned last.
        /// </summary>
        public void Initialize()
        {
            ScatterPickedSignal = new ScatterPickedSignal();
            FadeOutFinishedSignal = new FadeOutFinishedSignal();

            _reels = GameObject.Find("_Reels");

            var reelNodes = _reels.GetComponent<ReelUI>().GetComponentsInChildren<Reel>();
            foreach (var reelNode in reelNodes)
            {
                var symbolNodes = reelNode.GetComponentsInChildren<Symbol>();
                foreach (var symbolNode in symbolNodes)
                {
                    symbolNode.SymbolClickedSignal.AddListener(OnSymbolClicked);
                }
            }
        }

        /// <summary>
        /// Needs a matrix of at least 3 x 5 cells, each with a "Symbol" child that has an Animator.
        /// The controllers are saved before the fade-in so later changes can be undone. The matrix
        /// is kept by reference, so the same cell objects are changed later.
        /// </summary>
        public void Setup(GameObject[,] symbolMatrix, List<int> winnings)
        {
            _isStarting = true;
            _previousAnimators = new RuntimeAnimatorController[Rows, Cols];
            for (int i = 0; i < Rows; i++)
            {
                for (int j = 0; j < Cols; j++)
                {
                    _previousAnimators[i, j] = symbolMatrix[i, j].FindChild("Symbol").GetComponent<Animator>().runtimeAnimatorController;
                }
            }

            _symbolMatrix = symbolMatrix;
            _winnings = winnings;

            ShowBernardTransitionScreen();
        }

        /// <summary>
        /// Update calls this when the first fade-in completes, while the screen is fully opaque.
        /// </summary>
        private void SetSymbols()
        {
            for (int i = 0; i < Rows; i++)
            {
                for (int j = 0; j < Cols; j++)
                {
                    var symbol = _symbolMatrix[i, j].FindChild("Symbol");
                    // Moves the symbol's parent to z -1.5 while keeping the symbol's own world x
                    // and y.
                    symbol.transform.parent.gameObject.transform.position = new Vector3(symbol.transform.position.x, symbol.transform.position.y, -1.5f);

                    GameObject symbolFrame = _symbolMatrix[i, j].FindChild("Frame");
                    symbolFrame.transform.position = new Vector3(symbolFrame.transform.position.x, symbolFrame.transform.position.y, _reels.GetComponent<ReelUI>().StartFramePositionZ);

                    symbol.GetComponent<Animator>().runtimeAnimatorController = _barrelSprites[i].Animator;

                    // Row 0 becomes non-scatter and rows 1 and 2 become scatter. OnSymbolClicked
                    // ignores non-scatter clicks, so the top row cannot be picked.
                    _symbolMatrix[i, j].GetComponent<Symbol>().IsScatter = !(i == 0);

                    // Only the bottom row shows the pick prompt and jumps. OnSymbolClicked stops
                    // both on each picked reel.
                    if (i == 2)
                    {
                        var tempSymbol = _symbolMatrix[i, j].GetComponent<Symbol>();
                        tempSymbol.ShowPickMeText();
                        tempSymbol.StartJumping();
                    }
                }
            }

            // Clearing the flag makes the next completed fade-in take the restore branch.
            _isStarting = false;
        }

        /// <summary>
        /// Reverses SetSymbols: z goes back to 0, the frame depth is reset and the original
        /// animator comes back from the Setup snapshot.
        /// </summary>
        public void ResetSymbols()
        {
            for (int i = 0; i < Rows; i++)
            {
                for (int j = 0; j < Cols; j++)
                {
                    var symbol = _symbolMatrix[i, j].FindChild("Symbol");
                    symbol.transform.parent.gameObject.transform.position = new Vector3(symbol.transform.position.x, symbol.transform.position.y, 0);

                    GameObject symbolFrame = _symbolMatrix[i, j].FindChild("Frame");
                    symbolFrame.transform.position = new Vector3(symbolFrame.transform.position.x, symbolFrame.transform.position.y, _reels.GetComponent<ReelUI>().StartFramePositionZ);


                    symbol.GetComponent<Animator>().runtimeAnimatorController = _previousAnimators[i, j];

                    // A CrossFade with zero duration switches to "idle" at once, so no bonus
                    // animation keeps playing.
                    symbol.GetComponentInChildren<Animator>().CrossFade("idle", 0);
                }
            }
        }

        /// <summary>
        /// Only row 2 holds scatter text, so only those five symbols are cleared.
        /// </summary>
        public void ResetScatterText()
        {
            for (int i = 0; i < Rows; i++)
            {
                for (int j = 0; j < Cols; j++)
                {
                    if (i == 2)
                    {
                        _symbolMatrix[i, j].GetComponent<Symbol>().HideScatterText();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the picks without touching _isPickingStarted, so clicks are still accepted
        /// afterwards.
        /// </summary>
        public void ResetPicking()
        {
            _pickedReel1 = -1;
            _pickedReel2 = -1;
            pickedBoxNumber = 0;
        }

        /// <summary>
        /// Opens picking, clears earlier picks and starts a fade-in. If _isStarting is already
        /// cleared when that fade-in completes, Update takes the restore branch.
        /// </summary>
        public void StartBernardPicking()
        {
            _isPickingStarted = true;
            _pickedReel1 = -1;
            _pickedReel2 = -1;
            pickedBoxNumber = 0;

            ShowBernardTransitionScreen();
        }

        /// <summary>
        /// Accepts at most two picks, on different reels. Example: clicking reel 3 stores
        /// _pickedReel1 = 3 with count 1 and reveals winnings[0] on column 2. Clicking reel 3 again
        /// is ignored. Clicking reel 5 then stores _pickedReel2 = 5 with count 2 and reveals
        /// winnings[1] on column 4. Later clicks return early.
        /// </summary>
        private void OnSymbolClicked(GameObject clickedObject, bool isScatterSymbol, int symbolId)
        {
            if(!_isPickingStarted)
            {
                return;
            }

            if(!isScatterSymbol)
            {
                return;
            }

            var destWheelId = clickedObject.GetComponentInParent<Reel>().WheelId;
            // A second click on the reel picked first is ignored.
            if (_pickedReel1 != -1 && _pickedReel2 == -1 && _pickedReel1 == destWheelId)
            {
                return;
            }

            // Once both picks are made, nothing more happens until ResetPicking or
            // StartBernardPicking clears them.
            if (_pickedReel1 != -1 && _pickedReel2 != -1)
            {
                return;
            }

            if (_pickedReel1 == -1)
            {
                pickedBoxNumber++;
                _pickedReel1 = destWheelId;
            }
            else if (_pickedReel2 == -1)
            {
                pickedBoxNumber++;
                _pickedReel2 = destWheelId;
            }

            // The check pickedBoxNumber == 1 confirms this click made the first pick, so this
            // block does not run again when the second pick arrives.
            if (_pickedReel1 != -1 && pickedBoxNumber == 1)
            {
                // first combo
                for (int i = 0; i < Rows; i++)
                {
                    StartCoroutine(WaitAndPlayAnimation1(0.2f));
                }
                
                // Bottom-row symbol of the picked column. Its prompt and jumping stop, and the
                // first winning value fades in with a "*" prefix, formatted independently of
                // culture.
                var pickedSymbol = _symbolMatrix[2, _pickedReel1 - 1].GetComponent<Symbol>();
                pickedSymbol.HidePickMeText();
                pickedSymbol.StopJumping();
                pickedSymbol.ShowScatterTextFadeIn("*" + _winnings[0].ToString(CultureInfo.InvariantCulture));
                StartCoroutine(PlayCoinsReel1());
            }
            // The second pick gets the same reveal with winnings[1] and a five-coin burst. Three
            // seconds later the values for the unpicked reels appear.
            if(_pickedReel2 != -1 && pickedBoxNumber == 2)
            {
                // second combo
                for (int i = 0; i < Rows; i++)
                {
                    StartCoroutine(WaitAndPlayAnimation2(0.2f));
                }

                var pickedSymbol = _symbolMatrix[2, _pickedReel2 - 1].GetComponent<Symbol>();
                pickedSymbol.HidePickMeText();
                pickedSymbol.StopJumping();
                pickedSymbol.ShowScatterTextFadeIn("*" + _winnings[1].ToString(CultureInfo.InvariantCulture));
                StartCoroutine(PlayCoinsReel2());
                StartCoroutine(DelayedShowOtherValues(3f));
            }
        }

        /// <summary>
        /// After waitTime, gives each row of the first picked column its row's bonus animator and
        /// starts "anim1" at once. _pickedReel1 is read when the coroutine resumes, not when it was
        /// started.
        /// </summary>
        IEnumerator WaitAndPlayAnimation1(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            for (int i = 0; i < Rows; i++)
            {
                _symbolMatrix[i, _pickedReel1 - 1].GetComponentInChildren<Animator>().runtimeAnimatorController = _barrelSprites[i].Animator;

                _symbolMatrix[i, _pickedReel1 - 1].GetComponentInChildren<Animator>().CrossFade("anim1", 0);
            }
        }

        /// <summary>
        /// Does the same as WaitAndPlayAnimation1 for the column of the second pick.
        /// </summary>
        IEnumerator WaitAndPlayAnimation2(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            for (int i = 0; i < Rows; i++)
            {
                _symbolMatrix[i, _pickedReel2 - 1].GetComponentInChildren<Animator>().runtimeAnimatorController = _barrelSprites[i].Animator;

                _symbolMatrix[i, _pickedReel2 - 1].GetComponentInChildren<Animator>().CrossFade("anim1", 0);
            }
        }

        /// <summary>
        /// Waits 1.5 seconds, then spawns four coins 0.15, 0.1 and 0.1 seconds apart at the
        /// middle-row symbol of the first picked column. Each coin is started and given its spawn
        /// y. Example: a symbol at (1.0, 0.5) gives coins at (0.8, 0.15, -0.5).
        /// </summary>
        IEnumerator PlayCoinsReel1()
        {
            var positionXoffset = 0.2f;
            var positionYoffset = 0.35f;
            var positionZ = -0.5f;

            yield return new WaitForSeconds(1.5f);

            Vector3 newPosition = new Vector3(_symbolMatrix[1, _pickedReel1 - 1].transform.position.x - positionXoffset, _symbolMatrix[1, _pickedReel1 - 1].transform.position.y - positionYoffset, positionZ);
            // The coins take this screen's rotation. CoinsScript is looked up on the new instance
            // or its children.
            GameObject coinPrefab = Instantiate(coin, newPosition, transform.rotation);
            coinPrefab.GetComponentInChildren<CoinsScript>().IsStarted = true;
            coinPrefab.GetComponentInChildren<CoinsScript>().PositionY = _symbolMatrix[1, _pickedReel1 - 1].transform.position.y - positionYoffset;

            yield return new WaitForSeconds(0.15f);

            var newPosition1 = new Vector3(_symbolMatrix[1, _pickedReel1 - 1].transform.position.x - positionXoffset,
                _symbolMatrix[1, _pickedReel1 - 1].transform.position.y - positionYoffset, positionZ);
            var coinPrefab1 = Instantiate(coin, newPosition1, transform.rotation);
            coinPrefab1.GetComponentInChildren<CoinsScript>().IsStarted = true;
            coinPrefab1.GetComponentInChildren<CoinsScript>().PositionY = _symbolMatrix[1, _pickedReel1 - 1].transform.position.y - positionYoffset;
          
            yield return new WaitForSeconds(0.1f);

            var newPosition2 = new Vector3(_symbolMatrix[1, _pickedReel1 - 1].transform.position.x - positionXoffset, _symbolMatrix[1, _pickedReel1 - 1].transform.position.y - positionYoffset, positionZ);
            var coinPrefab2 = Instantiate(coin, newPosition2, transform.rotation);
            coinPrefab2.GetComponentInChildren<CoinsScript>().IsStarted = true;
            coinPrefab2.GetComponentInChildren<CoinsScript>().PositionY = _symbolMatrix[1, _pickedReel1 - 1].transform.position.y - positionYoffset;

            yield return new WaitForSeconds(0.1f);

            var newPosition3 = new Vector3(_symbolMatrix[1, _pickedReel1 - 1].transform.position.x - positionXoffset, _symbolMatrix[1, _pickedReel1 - 1].transform.position.y - positionYoffset, positionZ);
            var coinPrefab3 = Instantiate(coin, newPosition3, transform.rotation);
            coinPrefab3.GetComponentInChildren<CoinsScript>().IsStarted = true;
            coinPrefab3.GetComponentInChildren<CoinsScript>().PositionY = _symbolMatrix[1, _pickedReel1 - 1].transform.position.y - positionYoffset;
        }

        /// <summary>
        /// Same pattern for the second pick, but with five coins spaced 0.15, 0.1, 0.15 and 0.1
        /// seconds apart after the 1.5 second wait.
        /// </summary>
        IEnumerator PlayCoinsReel2()
        {
            var positionXoffset = 0.2f;
            var positionYoffset = 0.35f;
            var positionZ = -0.5f;

            yield return new WaitForSeconds(1.5f);

            Vector3 newPosition = new Vector3(_symbolMatrix[1, _pickedReel2 - 1].transform.position.x - positionXoffset, _symbolMatrix[1, _pickedReel2 - 1].transform.position.y - positionYoffset, positionZ);
            GameObject coinPrefab = Instantiate(coin, newPosition, transform.rotation);
            coinPrefab.GetComponentInChildren<CoinsScript>().IsStarted = true;
            coinPrefab.GetComponentInChildren<CoinsScript>().PositionY = _symbolMatrix[1, _pickedReel2 - 1].transform.position.y - positionYoffset;

            yield return new WaitForSeconds(0.15f);

            var newPosition1 = new Vector3(_symbolMatrix[1, _pickedReel2 - 1].transform.position.x - positionXoffset,
                _symbolMatrix[1, _pickedReel2 - 1].transform.position.y - positionYoffset, positionZ);
            var coinPrefab1 = Instantiate(coin, newPosition1, transform.rotation);
            coinPrefab1.GetComponentInChildren<CoinsScript>().IsStarted = true;
            coinPrefab1.GetComponentInChildren<CoinsScript>().PositionY = _symbolMatrix[1, _pickedReel2 - 1].transform.position.y - positionYoffset;

            yield return new WaitForSeconds(0.1f);

            var newPosition2 = new Vector3(_symbolMatrix[1, _pickedReel2 - 1].transform.position.x - positionXoffset,
                _symbolMatrix[1, _pickedReel2 - 1].transform.position.y - positionYoffset, positionZ);
            var coinPrefab2 = Instantiate(coin, newPosition2, transform.rotation);
            coinPrefab2.GetComponentInChildren<CoinsScript>().IsStarted = true;
            coinPrefab2.GetComponentInChildren<CoinsScript>().PositionY = _symbolMatrix[1, _pickedReel2 - 1].transform.position.y - positionYoffset;

            yield return new WaitForSeconds(0.15f);

            var newPosition3 = new Vector3(_symbolMatrix[1, _pickedReel2 - 1].transform.position.x - positionXoffset,
                _symbolMatrix[1, _pickedReel2 - 1].transform.position.y - positionYoffset, positionZ);
            var coinPrefab3 = Instantiate(coin, newPosition3, transform.rotation);
            coinPrefab3.GetComponentInChildren<CoinsScript>().IsStarted = true;
            coinPrefab3.GetComponentInChildren<CoinsScript>().PositionY = _symbolMatrix[1, _pickedReel2 - 1].transform.position.y - positionYoffset;

            yield return new WaitForSeconds(0.1f);

            var newPosition4 = new Vector3(_symbolMatrix[1, _pickedReel2 - 1].transform.position.x - positionXoffset,
                _symbolMatrix[1, _pickedReel2 - 1].transform.position.y - positionYoffset, positionZ);
            var coinPrefab4 = Instantiate(coin, newPosition4, transform.rotation);
            coinPrefab4.GetComponentInChildren<CoinsScript>().IsStarted = true;
            coinPrefab4.GetComponentInChildren<CoinsScript>().PositionY = _symbolMatrix[1, _pickedReel2 - 1].transform.position.y - positionYoffset;
        }

        /// <summary>
        /// Only raises a flag, and Update fades over the next frames. The opposite flag is not
        /// cleared.
        /// </summary>
        public void HideBernardTransitionScreen()
        {
            _fadeOut = true;
        }

        public void ShowBernardTransitionScreen()
        {
            _fadeIn = true;
        }

        /// <summary>
        /// After time seconds, labels the other bottom-row symbols with the remaining winnings. It
        /// then waits 2 seconds, clears the bottom row's text and fades in again.
        /// </summary>
        IEnumerator DelayedShowOtherValues(float time)
        {
            yield return new WaitForSeconds(time);

            // Starts at 2 because winnings[0] and [1] went to the two picks.
            int indexUnselectedCount = 2;
            for (int i = 0; i < _winnings.Count; i++)
            {
                // Example with five winnings and picks on reels 2 and 4: columns 1 and 3 are
                // skipped, and columns 0, 2 and 4 get winnings[2], [3] and [4]. The % 5 keeps the
                // index below five.
                if (i != _pickedReel1 - 1 && i != _pickedReel2 - 1)
                {
                    var otherSymbol = _symbolMatrix[2, i].GetComponent<Symbol>();
                    otherSymbol.HidePickMeText();
                    otherSymbol.ShowWildWestText("*" + _winnings[indexUnselectedCount%5].ToString(CultureInfo.InvariantCulture));
                    indexUnselectedCount++;
                }
            }

            yield return new WaitForSeconds(2f);

            ResetScatterText();
            ShowBernardTransitionScreen();
        }
    }
}
