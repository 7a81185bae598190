/*
 * Spawns Pegasus prefab copies on symbols with SymbolId 0 in a three-row, five-column grid, at
 * most one symbol per row. For the first such symbol in a row, it hides the symbol's Frame child
 * and creates three copies. One copy is sent toward the left neighbour's x, one stays in place and
 * one is sent toward the right neighbour's x. Row flags persist between calls, so a row is handled
 * once until ClearPegasus destroys the copies and clears the flags.
 */
using System.Collections.Generic;
using Assets.Scripts.Mechanics;
using UniExtensions;
using UnityEngine;
 
namespace Assets.Scripts._Views.UIs.Core
{
    public class PegasusUI : strange.extensions.mediation.impl.View
    {
        public GameObject Pegasus;

        /// <summary>
        /// Every spawned copy, three per handled row, kept for ClearPegasus.
        /// </summary>
        private List<bool> _pegasusPerRow;
        private List<Object> _pegasusList;

        protected override void Start()
        {
            _pegasusPerRow = new List<bool> { false, false, false };
            _pegasusList = new List<Object>();

            base.Start();
        }

        public void CreatePegasus(GameObject[,] symbolMatrix)
        {
            if (Pegasus != null)
            {
                for (int row = 0; row < 3; row++)
                {
                    for (int column = 0; column < 5; column++)
                    {
                        // Once a row is flagged, its remaining columns are skipped, so a second
                        // SymbolId 0 in that row spawns nothing.
                        if (_pegasusPerRow[row])
                            continue;

                        Symbol currentSymbol = symbolMatrix[row, column].GetComponent<Symbol>();

                        if (currentSymbol.SymbolId == 0)
                        {
                            GameObject frame = symbolMatrix[row, column].FindChild("Frame");
                            if (frame != null)
                            {
                                frame.gameObject.SetActive(false);
                            }

                            _pegasusPerRow[row] = true;

                            // Copies start at the symbol's position with z lowered by 0.5.
                            Object pegasus = Instantiate(Pegasus, currentSymbol.transform.position - new Vector3(0, 0, 0.5f), Quaternion.identity);

                            (pegasus as GameObject).GetComponent<Pegasus>().MoveToPosition(true, currentSymbol.transform.position, new Vector3(symbolMatrix[row, column - 1].GetComponent<Symbol>().transform.position.x, (pegasus as GameObject).GetComponent<Pegasus>().transform.position.y, (pegasus as GameObject).GetComponent<Pegasus>().transform.position.z));
                            _pegasusList.Add(pegasus);

                            Object pegasusEffect = Instantiate(Pegasus, currentSymbol.transform.position - new Vector3(0, 0, 0.5f), Quaternion.identity);
                            _pegasusList.Add(pegasusEffect);

                            // The third copy mirrors the first: it takes the x of the symbol in
                            // the next column and keeps its own y and z.
                            Object pegasus2 = Instantiate(Pegasus, currentSymbol.transform.position - new Vector3(0, 0, 0.5f), Quaternion.identity);
                            (pegasus2 as GameObject).GetComponent<Pegasus>().MoveToPosition(true, currentSymbol.transform.position, new Vector3(symbolMatrix[row, column + 1].GetComponent<Symbol>().transform.position.x, (pegasus2 as GameObject).GetComponent<Pegasus>().transform.position.y, (pegasus2 as GameObject).GetComponent<Pegasus>().transform.position.z));
                            _pegasusList.Add(pegasus2);
                        }
                    }
                }
            }
        }

        public void ClearPegasus()
        {
            for (int i = 0; i < _pegasusList.Count; i++)
            {
                Object pegasus = _pegasusList[i];
                Destroy(pegasus as GameObject);
            }
            // The list is emptied after the copies are destroyed, so a later call starts from an
            // empty list.
            _pegasusList.Clear();

            for (int i = 0; i < _pegasusPerRow.Count; i++)
            {
                _pegasusPerRow[i] = false;
            }
        }
    }
}
