using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Mechanics;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Core
{
    public class FruitsUI : strange.extensions.mediation.impl.View
    {
        public GameObject Pegasus;
        public GameObject CongratulationsPlane;

        private List<Object> _pegasusList = new List<Object>();
        private bool _congratsVisible;

        protected override void Start()
        {
            CongratulationsPlane.SetActive(false);

            base.Start();
        }

        public void CreatePegasus(GameObject[,] symbolMatrix, int position)
        {
            // Positions run row by row, five to a row: 7 is row 1, column 2.
            CreatePegasus(symbolMatrix, position / 5, position % 5);
        }

        /// <summary>
        /// Needs a symbol left and right of the column, so columns 1 to 3 in a five-wide matrix.
        /// Makes three copies: one moves left, one stays, one moves right.
        /// </summary>
        public void CreatePegasus(GameObject[,] symbolMatrix, int row, int column)
        {
            if (Pegasus != null)
            {
                Vector3 start = symbolMatrix[row, column].transform.position - new Vector3(0, 0, 0.5f);

                GameObject pegasus = Instantiate(Pegasus, start, Quaternion.identity);
                pegasus.GetComponent<Pegasus>().MoveToPosition(true, start, new Vector3(symbolMatrix[row, column - 1].transform.position.x, start.y, start.z));
                _pegasusList.Add(pegasus);

                _pegasusList.Add(Instantiate(Pegasus, start, Quaternion.identity));

                GameObject pegasus2 = Instantiate(Pegasus, start, Quaternion.identity);
                pegasus2.GetComponent<Pegasus>().MoveToPosition(true, start, new Vector3(symbolMatrix[row, column + 1].transform.position.x, start.y, start.z));
                _pegasusList.Add(pegasus2);
            }
        }

        public void ShowPegasus()
        {
            SetPegasusAlpha(1f);
        }

        public void HidePegasus()
        {
            SetPegasusAlpha(0f);
        }

        private void SetPegasusAlpha(float alpha)
        {
            for (int i = 0; i < _pegasusList.Count; i++)
            {
                // Every entry must be a GameObject with a SpriteRenderer.
                SpriteRenderer spriteRenderer = (_pegasusList[i] as GameObject).GetComponent<SpriteRenderer>();
                spriteRenderer.material.color = new Color(spriteRenderer.material.color.r, spriteRenderer.material.color.g, spriteRenderer.material.color.b, alpha);
            }
        }

        public void ClearPegasus()
        {
            for (int i = 0; i < _pegasusList.Count; i++)
            {
                Destroy(_pegasusList[i] as GameObject);
            }

            // A new list, so later Show or Hide calls touch only the next copies.
            _pegasusList = new List<Object>();
        }

        public void ShowCongrats()
        {
            // While shown, further calls neither restart nor extend the two seconds.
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
