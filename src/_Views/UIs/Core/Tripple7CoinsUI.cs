/*
 * Swaps the texture on this object's Renderer material for one of the inspector textures and keeps
 * the chosen index for callers to read back.
 */
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Core
{
    public class Tripple7CoinsUI : strange.extensions.mediation.impl.View
    {
        public Texture2D[] Textures;

        public int TextureIndex { get; private set; }

        public void ChangeTexture(int index)
        {
            TextureIndex = index;

            GetComponent<Renderer>().material.mainTexture = Textures[index];
        }
    }
}
