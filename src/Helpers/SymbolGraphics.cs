/*
 * Serializable bundle of a symbol's materials, sprites and animator controller.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    [Serializable]
    public class SymbolGraphics
    {
        public Material[] SymbolMaterials;
        public RuntimeAnimatorController Animator;
        public Sprite[] SymbolSprites;
    }
}
