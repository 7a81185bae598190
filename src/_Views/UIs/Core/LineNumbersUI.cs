/*
 * Brings a winning line's number objects forward on z and pushes all of them back again. Start
 * collects the direct children once, and ShowLineNumber needs WinningLines to be set first.
 */
using System.Collections.Generic;
using System.Linq;
using UniExtensions;
using UnityEngine;
 
namespace Assets.Scripts._Views.UIs.Core
{
    public class LineNumbersUI : strange.extensions.mediation.impl.View
    {
        private List<GameObject> _lineNumbersGameObjects;
        
        public List<int> WinningLines { get; set; }

        protected override void Start()
        {
            _lineNumbersGameObjects = gameObject.Children().ToList();

            base.Start();
        }

        public void ShowLineNumber(int lineIndex)
        {
            // lineIndex indexes WinningLines, not line numbers: with WinningLines [3, 7], index 1
            // brings forward every child named LineNumber7.
            List<GameObject> lineNumber = _lineNumbersGameObjects.Where(item => item.name == ("LineNumber" + WinningLines[lineIndex])).ToList();
            for (int i = 0; i < lineNumber.Count; i++)
            {
                GameObject line = lineNumber[i];
                line.transform.position = new Vector3(line.transform.position.x, line.transform.position.y, -5f);
            }
        }

        public void ResetPositions()
        {
            for (int i = 0; i < _lineNumbersGameObjects.Count; i++)
            {
                GameObject lineObject = _lineNumbersGameObjects[i];
                // Moves every child to z 1, undoing the -5 set by ShowLineNumber.
                lineObject.transform.position = new Vector3(lineObject.transform.position.x, lineObject.transform.position.y, 1f);
            }
        }
    }
}
