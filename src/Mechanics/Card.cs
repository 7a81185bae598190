/*
 * A clickable double-up card: Initialize gives it its 1-based place among the DoubleUpUI's Card
 * children, e.g. the third card gets 3, and a click dispatches that id. SetTexture swaps the shown
 * face.
 */
using System;
using Assets.Scripts._Views.Signals;
using Assets.Scripts._Views.UIs.Core;
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class Card : MonoBehaviour
    {
        private int _cardId;

        public CardClickedSignal CardClickedSignal { get; set; }

        public void Initialize()
        {
            // 1-based position among the cards of the double-up screen
            _cardId = Array.IndexOf(GetComponentInParent<DoubleUpUI>().GetComponentsInChildren<Card>(), this) + 1;
        }

        public void SetTexture(Texture2D texture)
        {
            GetComponent<Renderer>().material.mainTexture = texture;
        }

        private void OnMouseDown()
        {
            // CardClickedSignal is not created here; it must be set before a click, and without
            // Initialize the id is 0.
            CardClickedSignal.Dispatch(_cardId);
        }
    }
}
