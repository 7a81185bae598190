/*
 * Serializable holder for an array of textures, editable in the Unity inspector.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    [Serializable]
    public class CardTextures
    {
        public Texture2D[] Textures;
    }
}
