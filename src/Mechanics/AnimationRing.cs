/*
 * Swaps the renderer's material to one of AnimationMaterials and back to the material it had at
 * Start.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class AnimationRing:MonoBehaviour
    {
        public Material BaseMaterial;
        public Material[] AnimationMaterials;

        void Start()
        {
            // Replaces any inspector value with the current material, which SetBaseMaterial later
            // restores.
            BaseMaterial = GetComponent<Renderer>().material;
        }

        #region Public methods

        public void PlayAnimation(int animationIndex, bool loop)
        {
            if (AnimationMaterials == null)
            {
                return;
            }
            // With fewer than two materials nothing is swapped. The index must be below
            // AnimationMaterials.Length.
            if (AnimationMaterials.Length < 2)
            {
                return;
            }
            GetComponent<Renderer>().material = AnimationMaterials[animationIndex];
        }

        public void SetBaseMaterial()
        {
            GetComponent<Renderer>().material = BaseMaterial;
        }

        #endregion
    }
}
