/*
 * Drives a row of five poker cards, each a child carrying a PokerCardRotation and child objects
 * named Stop, CardFace and WinFrame. Initialize wires each card's rotation and click signals to
 * this view and must run first. Face textures are taken from cardLists by sign and value.
 * PrepareCards stores the next hand, and TryShowCards either flips the face-down cards in
 * staggered order or, while a hide is still rotating, sets a flag that Update checks each frame.
 * OnCardRotationFinished counts rotations to end a hide and dispatches AllCardsRotatedSignal
 * whenever every card is face up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts._Views.Signals;
using Assets.Scripts.Mechanics.Animations;
using UnityEngine;
using UniExtensions;

namespace Assets.Scripts._Views.UIs.Core
{
  public class CardUI : strange.extensions.mediation.impl.View
  {
    [Serializable]
    public class CardList
    {
      public Texture2D[] cardTextures;
    }

    /// <summary>
    /// Counts finished rotations since the last HideCards; when it reaches _numberOfCardsDown, the
    /// hide is complete.
    /// </summary>
    private System.Int32 _cardsRotated;
    private System.Int32 _numberOfCardsDown;
    public AllCardsRotatedSignal AllCardsRotatedSignal { get; set; }
    public CardList[] cardLists;
    public FlipCardSignal FlipCardSignal { get; set; }
    public Transform[] Children { get; set; }
    private Int32[] _cardSigns;
    private Int32[] _cards;
    private List<GameObject> _stoppers;
    /// <summary>
    /// _hidingInProgress blocks showing while cards turn down; _delayedShow records a show
    /// requested in the meantime.
    /// </summary>
    private Boolean _hidingInProgress;
    private Boolean _delayedShow;

    public void Initialize()
    {
      AllCardsRotatedSignal = new AllCardsRotatedSignal();
      FlipCardSignal = new FlipCardSignal();
      Children = gameObject.transform.Children();
      _stoppers = new List<GameObject>();

      // initialize PokerCardRotation for each card.
      for (var i = 0; i < Children.Length; i += 1)
      {
        var item = Children[i];
        var pokerCardRotation = item.GetComponent<PokerCardRotation>();
        pokerCardRotation.CardIndex = i;
        pokerCardRotation.CardRotationFinishedSignal = new CardRotationFinishedSignal();
        pokerCardRotation.CardRotationFinishedSignal.AddListener(OnCardRotationFinished);

        pokerCardRotation.PokerCardClickedSignal = new PokerCardClickedSignal();
        pokerCardRotation.PokerCardClickedSignal.AddListener(OnCardClicked);

        var stopper = item.gameObject.FindChild("Stop");
        _stoppers.Add(stopper);
        stopper.SetActive(false);
      }

      // Starting faces, indexing cardLists by sign and cardTextures by value.
      var cardSigns = new[] { 0, 3, 2, 1, 0 };
      var cards = new[] { 2, 0, 12, 5, 9 };
      _numberOfCardsDown = 5;
      SetCards(cardSigns, cards);
    }

    private void Update()
    {
      // Runs the show deferred by TryShowCards once the last counted card has turned down.
      if (_delayedShow && !_hidingInProgress)
      {
        _delayedShow = false;
        SetCards(_cardSigns, _cards);
        ShowCards();
      }
    }

    /// <summary>
    /// Keeps the arrays themselves, not copies; they are read when the cards are next shown.
    /// </summary>
    public void PrepareCards(Int32[] cardSigns, Int32[] cards)
    {
      _cardSigns = cardSigns;
      _cards = cards;
    }

    /// <summary>
    /// Expects at least five children and five entries in each array; card i gets the texture
    /// cardLists[signs[i]].cardTextures[cards[i]].
    /// </summary>
    public void SetCards(Int32[] signs, Int32[] cards)
    {
      var stringName = "CardFace";

      var cardFace = Children[0].gameObject.FindChild(stringName);
      cardFace.GetComponent<Renderer>().material.mainTexture = cardLists[signs[0]].cardTextures[cards[0]];

      cardFace = Children[1].gameObject.FindChild(stringName);
      cardFace.GetComponent<Renderer>().material.mainTexture = cardLists[signs[1]].cardTextures[cards[1]];

      cardFace = Children[2].gameObject.FindChild(stringName);
      cardFace.GetComponent<Renderer>().material.mainTexture = cardLists[signs[2]].cardTextures[cards[2]];

      cardFace = Children[3].gameObject.FindChild(stringName);
      cardFace.GetComponent<Renderer>().material.mainTexture = cardLists[signs[3]].cardTextures[cards[3]];

      cardFace = Children[4].gameObject.FindChild(stringName);
      cardFace.GetComponent<Renderer>().material.mainTexture = cardLists[signs[4]].cardTextures[cards[4]];
    }

    public void TryShowCards()
    {
      if (_hidingInProgress)
      {
        _delayedShow = true;
        return;
      }

      SetCards(_cardSigns, _cards);
      ShowCards();
    }

    private void ShowCards()
    {
      // Pushed from 0.4 down to 0.0, so pops return 0.0, 0.1 and so on: the first face-down card
      // flips at once and each further face-down card 0.1 later, whatever its index.
      var delays = new Stack<Single>();
      for (var i = 4; i >= 0; i -= 1)
      {
        delays.Push(0.1f * i);
      }

      for (var i = 0; i < Children.Length; i += 1)
      {
        var item = Children[i];
        var pokerCardRotation = item.GetComponent<PokerCardRotation>();
        if (!pokerCardRotation.IsCardFaceUp)
        {
          pokerCardRotation.FlipCard(delays.Pop());
        }
      }
    }

    public void HideCards()
    {
      // only hide cards if at least one card is up
      if (Children.Any(item => item.GetComponent<PokerCardRotation>().IsCardFaceUp))
      {
        // Counters restart so that OnCardRotationFinished can tell when this hide is done.
        _hidingInProgress = true;
        _cardsRotated = 0;
        _numberOfCardsDown = 0;

        for (var i = 0; i < Children.Length; i += 1)
        {
          var item = Children[i];
          var pokerCardRotation = item.GetComponent<PokerCardRotation>();
          if (pokerCardRotation.IsCardFaceUp)
          {
            pokerCardRotation.FlipCard(0);
            if (!pokerCardRotation.IsFixed)
            {
              // Only unheld cards are counted as turning down.
              _numberOfCardsDown += 1;
            }
          }
        }

        // no card turns when every face-up card is held
        _hidingInProgress = _numberOfCardsDown > 0;
      }
    }

    /// <summary>
    /// arrayWinFrames needs one entry per child; a false entry leaves that frame as it is.
    /// </summary>
    public void SetWinFrame(Boolean[] arrayWinFrames)
    {
      for (int i = 0; i < Children.Length; i++)
      {
        if (arrayWinFrames[i])
        {
          var winFrame = Children[i].gameObject.FindChild("WinFrame");
          winFrame.SetActive(true);
          winFrame.GetComponent<Animation>().Play("WinFramePoker");
        }
      }
    }

    /// <summary>
    /// Walks exactly five children.
    /// </summary>
    public void StopWinFrame()
    {
      for (var i = 0; i < 5; i++)
      {
        var winFrame = Children[i].gameObject.FindChild("WinFrame");
        winFrame.GetComponent<Animation>().Stop("WinFramePoker");
        winFrame.SetActive(false);
      }
    }

    /// <summary>
    /// Counts every finished rotation, shows included; reaching the number of cards that HideCards
    /// turned down clears the hiding flag.
    /// </summary>
    private void OnCardRotationFinished(Int32 cardIndex)
    {
      // if all cards are visible, notify listeners
      if (Children.All(item => item.GetComponent<PokerCardRotation>().IsCardFaceUp))
      {
        AllCardsRotatedSignal.Dispatch();
      }

      _cardsRotated += 1;
      if (_cardsRotated == _numberOfCardsDown)
      {
        _hidingInProgress = false;
      }
    }

    private void OnCardClicked(Int32 cardIndex, Boolean isFixed)
    {
      // The Stop marker follows the card's held state and starts its fade only when the card is
      // held.
      _stoppers[cardIndex].SetActive(isFixed);
      if (isFixed)
      {
        _stoppers[cardIndex].GetComponent<FadeTwoTextures>().StartAnimation();
      }
    }

    /// <summary>
    /// Only adds holds: cards not suggested keep their current state, and ClearHolding releases
    /// them all.
    /// </summary>
    public void HoldCards(Boolean[] cardsSuggestedToHold)
    {
      for (var i = 0; i < Children.Length; i += 1)
      {
        var item = Children[i];
        if (cardsSuggestedToHold[i])
        {
          item.GetComponent<PokerCardRotation>().IsFixed = true;
          _stoppers[i].SetActive(true);
          _stoppers[i].GetComponent<FadeTwoTextures>().StartAnimation();
        }
      }
    }

    public void ClearHolding()
    {
      for (var i = 0; i < Children.Length; i += 1)
      {
        var item = Children[i];
        item.GetComponent<PokerCardRotation>().IsFixed = false;
        _stoppers[i].SetActive(false);
      }
    }

    public void EnableCards(Boolean enable)
    {
      for (var i = 0; i < Children.Length; i += 1)
      {
        var item = Children[i];
        item.GetComponent<PokerCardRotation>().IsEnabled = enable;
      }
    }
  }
}
