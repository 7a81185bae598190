using System;
using Assets.Scripts._Views.Signals;
using Assets.Scripts.Helpers;
using Assets.Scripts.Mechanics;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.UIs.Core
{
  /// <summary>
  /// The ui we use for doubling up.
  /// </summary>
  public class DoubleUpUI : View
  {
    /// <summary>
    ///     We start underneath the bottom edge of the screen; -8 determines on which z-level the ui should be,
    ///     which is above all other sprites but the visible background ui.
    /// </summary>
    private const Single StartPositionY = -5f;

    /// <summary>
    /// The y position while visible. Show moves between this and StartPositionY and keeps z at -8.
    /// </summary>
    private const Single EndPositionY = 0.777f;

    /// <summary>
    /// Seconds between a loss and DoubleUpFinishedSignal.
    /// </summary>
    private const Single EndDelay = 2f;

    /// <summary>
    /// Cards!
    /// </summary>
    private Card[] _cards;
    private Int32[] _cardIndexes;
    private Int32[] _cardSigns;

    /// <summary>
    /// a few win values we need for doubling, passed to the Initialize()-Method.
    /// </summary>
    private Int32 _possibleWin;
    private Int32 _lastWin;
    private Int32 _win;
    private Int32 _limit;

    /// <summary>
    ///  some flags.
    /// </summary>
    private Boolean _doubleUpEnd;
    private Single _endDelay;
    private Boolean _isCardClicked;

    /// <summary>
    /// Textures are set as a public field at the UI-Container GameObject in the Inspector.
    /// </summary>
    public CardTextures[] Textures;
    public Texture2D BackfaceTexture;
    public GameObject StatusLabel; // we only activate / deactivate that
    public Texture2D[] StatusTextures; // display the results from the cards that were flipped.

    public DoubleUpFinishedSignal DoubleUpFinishedSignal { get; set; } // fires when the double up ends after a loss and the delay has passed.
    public DoubleUpWinSignal DoubleUpWinSignal { get; set; } // did the player win using the "Doubleup"?
    public DoubleUpTiedSignal DoubleUpTiedSignal { get; set; } // did the player get tied(unchanged win value) using the "Doubleup"? (the last slot win is the basis...)

    protected override void Start()
    {
      DoubleUpFinishedSignal = new DoubleUpFinishedSignal();
      DoubleUpTiedSignal = new DoubleUpTiedSignal();
      DoubleUpWinSignal = new DoubleUpWinSignal();
      transform.position = new Vector3(transform.position.x, StartPositionY, -8f);

      base.Start();
    }

    /// <summary>
    /// sets all those things we need for the double up...
    /// </summary>
    /// <param name="cardIndexes">int: which card</param>
    /// <param name="cardSigns">which textures from "Textures"-List, which is set and filled from the inspector of the prefab of this UI.</param>
    /// <param name="possibleWin">maximal win possible, 0 is loss, in between, well how much... equal means still the same.</param>
    /// <param name="lastWin">win from slot-game</param>
    /// <param name="win">current win</param>
    /// <param name="limit">max win</param>
    public void Initialize(Int32[] cardIndexes, Int32[] cardSigns, Int32 possibleWin, Int32 lastWin, Int32 win, Int32 limit)
    {
      _isCardClicked = false;
      _endDelay = EndDelay;
      StatusLabel.SetActive(false);
      _doubleUpEnd = false;
      // The arrays are kept by reference. The swap in OnCardClicked therefore also changes the
      // caller's arrays.
      _cardIndexes = cardIndexes;
      _cardSigns = cardSigns;
      _possibleWin = possibleWin;
      _lastWin = lastWin;
      _win = win;
      _limit = limit;
      // Card i uses slot i of the sign and index arrays.
      _cards = GetComponentsInChildren<Card>();
      // Card 0 is shown face up, and every other card starts on the back.
      var firstCardTexture = Textures[_cardSigns[0]].Textures[_cardIndexes[0]];
      for (var i = 0; i < _cards.Length; i++)
      {
        var card = _cards[i];
        card.CardClickedSignal = new CardClickedSignal();
        card.CardClickedSignal.AddListener(OnCardClicked);
        card.Initialize();
        card.SetTexture(i == 0 ? firstCardTexture : BackfaceTexture);
      }
    }

    private void Update()
    {
      if (_doubleUpEnd)
      {
        // Counts down only after a loss. When it reaches zero it resets, fires the signal and
        // hides the UI.
        _endDelay -= Time.deltaTime;
        if (_endDelay <= 0)
        {
          _endDelay = EndDelay;
          _doubleUpEnd = false;
          DoubleUpFinishedSignal.Dispatch();
          Show(false);
        }
      }
    }

    /// <summary>
    /// Another method that is called when the ui is supposed to get activated.
    /// </summary>
    /// <param name="visible">Yes/no.</param>
    public void Show(Boolean visible)
    {
      transform.position = visible ? new Vector3(transform.position.x, EndPositionY, -8f) :
                                     new Vector3(transform.position.x, StartPositionY, -8f);
    }

    /// <summary>
    /// gets called when a card is clicked. swaps the clicked card into the second position, sets the status texture and reveals the cards.
    /// </summary>
    /// <param name="cardId"></param>
    private void OnCardClicked(Int32 cardId)
    {
      // first time only once.
      if (_isCardClicked)
      {
        return;
      }

      _isCardClicked = true;
      StatusLabel.SetActive(true);

      // Card n reads slot n - 1. For example, cardId 3 swaps slot 2 with slot 1, and cardId 2
      // leaves the slots unchanged.
      var oldSign = _cardSigns[1];
      var oldIndex = _cardIndexes[1];
      _cardSigns[1] = _cardSigns[cardId - 1];
      _cardIndexes[1] = _cardIndexes[cardId - 1];
      _cardSigns[cardId - 1] = oldSign;
      _cardIndexes[cardId - 1] = oldIndex;

      // evaluate

      // win result: green "Win"-texture
      if (_possibleWin > 0 && _possibleWin != _lastWin)
      {
        StatusLabel.GetComponent<Renderer>().material.mainTexture = StatusTextures[2];
        DoubleUpWinSignal.Dispatch();
      }

      // result: yellow "Tie"-texture
      if (_possibleWin == _lastWin)
      {
        StatusLabel.GetComponent<Renderer>().material.mainTexture = StatusTextures[0];
        DoubleUpTiedSignal.Dispatch();
      }

      // result: red "Loss"-texture
      if (_possibleWin == 0)
      {
        // When _lastWin is also 0, the tie branch has already run, and this texture replaces its
        // one.
        StatusLabel.GetComponent<Renderer>().material.mainTexture = StatusTextures[1];
        _doubleUpEnd = true;
      }

      // reveal the remaining cards.
      for (var i = 1; i < _cards.Length; i++)
      {
        // Starts at 1 because card 0 is already face up.
        var item = Textures[_cardSigns[i]].Textures[_cardIndexes[i]];
        var card = _cards[i];
        card.SetTexture(item);
      }
    }
  }
}
