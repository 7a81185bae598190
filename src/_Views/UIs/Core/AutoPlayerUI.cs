/*
 * View holding only an IsPlaying flag; its Update method is empty and does nothing each frame.
 */
using Assets.Scripts._Views.Signals;
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.Scripts._Controllers;

namespace Assets.Scripts._Views.UIs.Core
{
    public class AutoPlayerUI : View
    {
        public bool IsPlaying { get; set; }

        void Update()
        {
        }
    }
}
