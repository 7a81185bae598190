/*
 * Spreads a Phoenix prefab from one cell of a three-row, five-column symbol grid to the other two
 * cells of its column, then repaints that column. CreatePhoenix turns a flat position into a row
 * and a column, marks the column in _maskPositions, spawns three copies aimed at the other rows
 * and restarts the Finish coroutine. Finish waits 3.5 seconds and gives all three symbols of every
 * marked column the Phoenix sprite and the first animator from ReelUI's Symbols. It then
 * dispatches SpreadFinishedSignal, which Initialize must have created. ClearPhoenix removes the
 * marks and destroys the copies; the mask, alpha and congratulations methods only toggle
 * visibility.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts._Views.Signals;
using Assets.Scripts.Mechanics;
using UnityEngine;
 
namespace Assets.Scripts._Views.UIs.Core
{
    public class HotStarsUI : strange.extensions.mediation.impl.View
    {
        public GameObject Phoenix;

        private List<bool> _phoenixPerColumn;
        /// <summary>
        /// Every object spawned by CreatePhoenix, three per handled column, kept so ShowPhoenix,
        /// HidePhoenix and ClearPhoenix can reach them.
        /// </summary>
        private List<Object> _phoenixList;

        /// <summary>
        /// One flag per reel column, set when a spread starts there; Masks is indexed in parallel,
        /// so it needs at least five entries.
        /// </summary>
        List<bool> _maskPositions;
        public List<GameObject> Masks;
        public GameObject CongratulationsPlane;

        /// <summary>
        /// Guards ShowCongrats, so a call while the plane is showing neither restarts the hide
        /// timer nor starts another coroutine.
        /// </summary>
        private bool _congratsVisible;
        /// <summary>
        /// Only used inside CreatePhoenix to read the target heights of the two other rows.
        /// </summary>
        private Symbol _destination1Symbol;
        private Symbol _destination2Symbol;

        /// <summary>
        /// Matrix from the latest CreatePhoenix call; Finish reads it after the delay, so it must
        /// still hold the same symbol objects by then.
        /// </summary>
        private GameObject[,] _symbolMatrix;
        /// <summary>
        /// Taken from ReelUI's Symbols in Start; only element 0 is read, for its Animator.
        /// </summary>
        private Helpers.SymbolGraphics[] _symbolMaterials;

        public SpreadFinishedSignal SpreadFinishedSignal { get; set; }

        protected override void Start()
        {
            // Needs a scene object named _Reels with a ReelUI component; if Find returns null,
            // GetComponent throws and Start stops here.
            _symbolMaterials = GameObject.Find("_Reels").GetComponent<ReelUI>().Symbols;
            
            CongratulationsPlane.SetActive(false);

            _maskPositions = new List<bool> { false, false, false, false, false };
            _phoenixPerColumn = new List<bool> { false, false, false };
            _phoenixList = new List<Object>();

            // The list was just built with five false flags, so this loop only hides the first
            // five masks.
            for (int i = 0; i < _maskPositions.Count; i++)
            {
                _maskPositions[i] = false;
                Masks[i].SetActive(false);
            }

            base.Start();
        }


        public void Initialize()
        {
            SpreadFinishedSignal = new SpreadFinishedSignal();
        }


        public void CreatePhoenix(GameObject[,] symbolMatrix, int phoenixPosition, bool recall)
        {
            if (Phoenix != null)
            {
                _symbolMatrix = symbolMatrix;

                // The position is row-major over five columns: 7 gives row 1, column 2, and 14
                // gives row 2, column 4.
                int row = phoenixPosition / 5;
                int column = phoenixPosition % 5;

                // A column already marked is skipped, so a second Phoenix in the same column
                // spawns nothing until ClearPhoenix resets the flags.
                if (_maskPositions[column])
                    return;

                _maskPositions[column] = true;

                Symbol currentPhoenixPosition = symbolMatrix[row, column].GetComponent<Symbol>();

                float y1 = 0f;
                float y2 = 0f;

                // Each branch picks the two other rows of the column: row 0 targets rows 1 and 2,
                // row 1 targets rows 0 and 2, and row 2 targets rows 1 and 0. Only their y
                // positions are kept.
                if (row == 0)
                {
                    _destination1Symbol = symbolMatrix[row + 1, column].GetComponent<Symbol>();
                    _destination2Symbol = symbolMatrix[row + 2, column].GetComponent<Symbol>();
                    y1 = _destination1Symbol.transform.position.y;
                    y2 = _destination2Symbol.transform.position.y;
                }
                else if (row == 1)
                {
                    _destination1Symbol = symbolMatrix[row - 1, column].GetComponent<Symbol>();
                    _destination2Symbol = symbolMatrix[row + 1, column].GetComponent<Symbol>();
                    y1 = _destination1Symbol.transform.position.y;
                    y2 = _destination2Symbol.transform.position.y;
                }
                else if (row == 2)
                {
                    _destination1Symbol = symbolMatrix[row - 1, column].GetComponent<Symbol>();
                    _destination2Symbol = symbolMatrix[row - 2, column].GetComponent<Symbol>();
                    y1 = _destination1Symbol.transform.position.y;
                    y2 = _destination2Symbol.transform.position.y;
                }

                // Copies start at the symbol's position with z lowered by 0.5.
                Object newPhoenix = Instantiate(Phoenix, currentPhoenixPosition.transform.position - new Vector3(0, 0, 0.5f), Quaternion.identity);

                Pegasus pegasus = (newPhoenix as GameObject).GetComponent<Pegasus>();

                // With recall the copy is placed at its target height at once. Otherwise
                // MoveToPosition gets the symbol position as the start and a target that keeps the
                // copy's x and z and changes only y.
                if (recall)
                    pegasus.SetPosition(new Vector3(pegasus.transform.position.x, y1, pegasus.transform.position.z));
                else
                    pegasus.MoveToPosition(true, currentPhoenixPosition.transform.position, new Vector3(pegasus.transform.position.x, y1, pegasus.transform.position.z));

                _phoenixList.Add(newPhoenix);

                // This middle copy gets no SetPosition or MoveToPosition call, so it stays on the
                // source symbol.
                Object newPhoenixEffect = Instantiate(Phoenix, currentPhoenixPosition.transform.position - new Vector3(0f, 0f, 0.5f), Quaternion.identity);
                _phoenixList.Add(newPhoenixEffect);

                Object newPhoenix2 = Instantiate(Phoenix, currentPhoenixPosition.transform.position - new Vector3(0f, 0f, 0.5f), Quaternion.identity);

                Pegasus pegasus2 = (newPhoenix2 as GameObject).GetComponent<Pegasus>();

                if (recall)
                    pegasus2.SetPosition(new Vector3(pegasus2.transform.position.x, y2, pegasus2.transform.position.z));
                else
                    pegasus2.MoveToPosition(true, currentPhoenixPosition.transform.position, new Vector3(pegasus2.transform.position.x, y2, pegasus2.transform.position.z));

                _phoenixList.Add(newPhoenix2);

                // Finish is started by name so that it can be stopped by name; several calls in a
                // row leave one pending Finish, 3.5 seconds after the last call.
                StopCoroutine("Finish");
                StartCoroutine("Finish", 3.5f);
            }
        }


        /// <summary>
        /// Handles every column marked so far, not just the latest one, against the matrix stored
        /// by the last CreatePhoenix call.
        /// </summary>
        IEnumerator Finish(float time)
        {
            yield return new WaitForSeconds(time);

            for (int i = 0; i < _maskPositions.Count; i++)
            {
                if (_maskPositions[i])
                {
                    Symbol symbol1 = _symbolMatrix[0, i].GetComponent<Symbol>();
                    Symbol symbol2 = _symbolMatrix[1, i].GetComponent<Symbol>();
                    Symbol symbol3 = _symbolMatrix[2, i].GetComponent<Symbol>();

                    AnimationPlayer symbolObject = symbol1.GetComponentInChildren<AnimationPlayer>();
                    // Each symbol's child AnimationPlayer gets the first symbol animator and the
                    // Phoenix prefab's sprite, and then its animation is stopped.
                    symbolObject.GetComponent<Animator>().runtimeAnimatorController = _symbolMaterials[0].Animator;
                    symbolObject.GetComponent<SpriteRenderer>().sprite = Phoenix.GetComponent<SpriteRenderer>().sprite;
                    symbolObject.StopAnimation();
                    
                    symbolObject = symbol2.GetComponentInChildren<AnimationPlayer>();
                    symbolObject.GetComponent<Animator>().runtimeAnimatorController = _symbolMaterials[0].Animator;
                    symbolObject.GetComponent<SpriteRenderer>().sprite = Phoenix.GetComponent<SpriteRenderer>().sprite;
                    symbolObject.StopAnimation();

                    symbolObject = symbol3.GetComponentInChildren<AnimationPlayer>();
                    symbolObject.GetComponent<Animator>().runtimeAnimatorController = _symbolMaterials[0].Animator;
                    symbolObject.GetComponent<SpriteRenderer>().sprite = Phoenix.GetComponent<SpriteRenderer>().sprite;
                    symbolObject.StopAnimation();
                }
            }
            // Dispatched once per Finish run, however many columns were marked, and even when none
            // are.
            SpreadFinishedSignal.Dispatch();
        }


        public void ShowPhoenix()
        {
            // Sets alpha to 1 on each copy and keeps its colour; reading material gives each
            // renderer its own material instance, so only these copies change.
            if (_phoenixList.Count == 0)
                return;
              
            for (int i = 0; i < _phoenixList.Count; i++)
            {
                Object phoenix1 = _phoenixList[i];
                SpriteRenderer spriteRenderer1 = (phoenix1 as GameObject).GetComponent<SpriteRenderer>();
                spriteRenderer1.material.color = new Color(spriteRenderer1.material.color.r, spriteRenderer1.material.color.g, spriteRenderer1.material.color.b, 1f);
            }
        }


        /// <summary>
        /// Same as ShowPhoenix with alpha 0; the copies stay in the scene.
        /// </summary>
        public void HidePhoenix()
        {
            if (_phoenixList.Count == 0)
                return;

            for (int i = 0; i < _phoenixList.Count; i++)
            {
                Object phoenix1 = _phoenixList[i];
                SpriteRenderer spriteRenderer1 = (phoenix1 as GameObject).GetComponent<SpriteRenderer>();
                spriteRenderer1.material.color = new Color(spriteRenderer1.material.color.r, spriteRenderer1.material.color.g, spriteRenderer1.material.color.b, 0f);
            }
        }

        /// <summary>
        /// Resets all five column flags and masks and destroys every spawned copy. A Finish that is
        /// already pending still runs afterwards: with no column marked it repaints nothing but
        /// still dispatches the signal.
        /// </summary>
        public void ClearPhoenix()
        {
            for (int i = 0; i < _maskPositions.Count; i++)
            {
                _maskPositions[i] = false;
                Masks[i].SetActive(false);
            }

            for (int i = 0; i < _phoenixList.Count; i++)
            {
                Object phoenix = _phoenixList[i];
                Destroy(phoenix as GameObject);
            }

            _phoenixList = new List<Object>();
        }


        /// <summary>
        /// Only columns marked by CreatePhoenix get their mask turned on; the others are left as
        /// they are.
        /// </summary>
        internal void ShowMasks()
        {
            for (int i = 0; i < _maskPositions.Count; i++)
            {
                if (!_maskPositions[i])
                    continue;
                else
                    Masks[i].SetActive(true);
            }
        }

        /// <summary>
        /// Turns off all five masks but keeps the flags, so ShowMasks can bring the same ones back.
        /// </summary>
        internal void HideMasks()
        {
            for (int i = 0; i < _maskPositions.Count; i++)
            {
                Masks[i].SetActive(false);
            }
        }

        /// <summary>
        /// Shows the plane for two seconds; while it is up, further calls return at once.
        /// </summary>
        public void ShowCongrats()
        {
            if (_congratsVisible)
                return;

            _congratsVisible = true;

            CongratulationsPlane.SetActive(true);

            StartCoroutine(DelayedHideCongrats(2f));
        }


        IEnumerator DelayedHideCongrats(float time)
        {
            yield return new WaitForSeconds(time);

            CongratulationsPlane.SetActive(false);

            _congratsVisible = false;
        }
    }
}
