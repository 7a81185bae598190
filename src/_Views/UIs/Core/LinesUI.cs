/*
 * Finds the payline objects Line1 to LineN under this object and controls their z position and
 * their LineDelay components. Initialize must run first. ShowLines calls ShowLine on the first n
 * LineDelays, ShowLine brings one winning line to z -0.25, and ResetPositions sends all lines to z
 * -20.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Mechanics;
using UnityEngine;
 
namespace Assets.Scripts._Views.UIs.Core
{
    public class LinesUI : strange.extensions.mediation.impl.View
    {
        private List<GameObject> _linesGameObjects;
        private List<LineDelay> _lineDelays;

        private int _numberOfLines;

        public List<int> WinningLines { get; set; }
        
        public void Initialize(int numberOfLines)
        {
            _numberOfLines = numberOfLines;

            _linesGameObjects = new List<GameObject>();
            _lineDelays = new List<LineDelay>();

            _linesGameObjects.Clear();
            _lineDelays.Clear();

            // Runs from 1 to N inclusive: N = 3 looks for Line1, Line2 and Line3.
            for (int i = 1; i < _numberOfLines + 1; i++)
            {
                Transform lineTransform = gameObject.transform.FindChild("Line" + i);
                // Missing children are skipped, so list position i matches Line(i+1) only when
                // every earlier line exists.
                if (lineTransform != null)
                {
                    GameObject lineGameObject = lineTransform.gameObject;
                    _linesGameObjects.Add(lineGameObject);
                    _lineDelays.Add(lineTransform.GetComponent<LineDelay>());
                }
            }
        }

        public void ShowLines(int numberOfLines)
        {
            // numberOfLines must not exceed the number of lines found by Initialize.
            for (int i = 0; i < numberOfLines; i++)
            {
                _lineDelays[i].ShowLine();
            }
        }

        public void ShowLine(int lineIndex)
        {
            if (WinningLines == null || WinningLines.Count == 0)
                return;

            // lineIndex indexes WinningLines: with WinningLines [5], index 0 moves Line5.
            List<GameObject> line = _linesGameObjects.Where(item => item.name == ("Line" + WinningLines[lineIndex])).ToList();
            for (int i = 0; i < line.Count; i++)
            {
                GameObject line1 = line[i];
                line1.transform.position = new Vector3(line1.transform.position.x, line1.transform.position.y, -0.25f);
            }
        }

        public void ResetPositions()
        {
            // Returns when Initialize has not run yet.
            if (_linesGameObjects == null)
                return;
                      
            for (int i = 0; i < _linesGameObjects.Count; i++)
            {
                GameObject lineGameObject = _linesGameObjects[i];
                if (lineGameObject != null)
                {
                    lineGameObject.transform.position = new Vector3(lineGameObject.transform.position.x, lineGameObject.transform.position.y, -20f);
                }
            }
        }
    }
}
