/*
 * Instantiates one TribalObject and one TribalObjectHelp every three seconds, the first pair three
 * seconds after Start.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics.Animations
{
    public class GoldenFenixTribalGenerator : MonoBehaviour
    {
        private const float StartingGenerateTime = 3f;

        #region Properties

        private float _generateTime;

        public GameObject TribalObject;
        public GameObject TribalObjectHelp;

        #endregion

        #region Unity methods

        private void Start()
        {
            _generateTime = StartingGenerateTime;
        }

        private void Update()
        {
            _generateTime -= Time.deltaTime;
            if (_generateTime <= 0)
            {
                // Resetting the timer to 3 drops the overshoot of the frame that fired, so the
                // spacing can run slightly above three seconds.
                _generateTime = StartingGenerateTime;
                GenerateTribal();
                GenerateTribalHelp();
            }
        }

        #endregion

        #region Private methods

        private void GenerateTribal()
        {
            Instantiate(TribalObject);
        }

        private void GenerateTribalHelp()
        {
            Instantiate(TribalObjectHelp);
        }

        #endregion
    }
}
