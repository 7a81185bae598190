/*
 * Drives the red/black gamble card panel. Initialize loads the history and the player's card, then
 * StartSwitchingCards makes Update flip the current card between two backs. StopSwitchingCards
 * turns the card face up and writes it into the history, and FillHistoryCards draws the history on
 * the history slots. Show slides the panel in or out, and FillWinningsScale shows the win rows
 * reached so far.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.implicitBind;
using System.Collections.Generic;
using UnityEngine.Video;
using Assets.Scripts.Helpers;
using ACG.DynamicText;
using Assets.Scripts.Mechanics;
using System.Linq;
using UniExtensions;
using System;
using strange.extensions.mediation.impl;

namespace Assets.Scripts._Views.UIs.Core
{
	public class RedBlackUI : View 
    {
		public Transform Elements;
		public Transform ElementsOver;

        /// <summary>
        /// The panel's y when hidden, while EndPositionY is its y when shown.
        /// </summary>
        private const float StartPositionY = -5;
        private const float EndPositionY = 0.777f;
        /// <summary>
        /// Seconds between card-back flips.
        /// </summary>
        private const float SwitchTime = 0.1f;

        public Texture2D [] HistoryTextures;
		public Texture2D [] CardTextures;
		public Texture2D [] CardsBack;
		public Texture2D [] HistoryCardsBack;

        private bool _isInitialStart;
        private int [] _cardHistoryNumbers;
        /// <summary>
        /// Top of the stack is the newest card and is drawn in the first history slot; 255 marks a
        /// card that is not yet known.
        /// </summary>
        private Stack<int> _cardHistorySigns;
        private int _playerCardSign;
        private int _playerCardNumber;
        private int _lastPickedCardSign;

        private HistoryCard [] _historyCards;
        private GameObject _currentCard;
        private RedBlackWinValue [] _winValues;

		private bool _switchCards;
		private int _currentCardBack;
		private float _switchTime;

        public int CurrentGambleAttempt
		{
			get;
			set;
		}

        protected override void Start ()
        {
            _switchTime = SwitchTime;
            _switchCards = false;

            // Sorted by CardIndex so that array slot i matches history position i.
            _historyCards = gameObject.GetComponentsInChildren<HistoryCard>().OrderBy(item => item.CardIndex).ToArray();
            _winValues = gameObject.GetComponentsInChildren<RedBlackWinValue>();
            _currentCard = gameObject.FindChild("CurrentCard");

            base.Start();
        }



        private void Update()
		{
			if (_switchCards)
			{
				_switchTime -= Time.deltaTime;
				if (_switchTime < 0)
				{
					// The index goes 0, 1, 0, ... because of the modulo below, so only the first
					// two backs are used.
					_currentCard.GetComponent<Renderer>().material.mainTexture = CardsBack[_currentCardBack];
					_currentCardBack++;

					_currentCardBack %= 2;

					_switchTime = SwitchTime;
				}
			}
		}

        public void Show(bool visible)
        {
            // Only y changes between the hidden and shown positions; z is set to -8 both times.
            transform.position = visible ? new Vector3(transform.position.x, EndPositionY, -8) : new Vector3(transform.position.x, StartPositionY, -8);
        }

        public void Initialize(bool isInitialStart, int[] cardHistoyNumbers, int[] cardHistoySigns, int currentGambleAttempt, int playerCardSign, int playerCardNumber, int lastPickedCardSign)
		{
			_isInitialStart = isInitialStart;
            _cardHistoryNumbers = cardHistoyNumbers;
            // The stack constructor pushes items in sequence, so reversing first leaves the
            // array's first element on top. For signs {2,0}, last pick 3, the stack reads 255, 3,
            // 2, 0 from the top.
            _cardHistorySigns = new Stack<int>(cardHistoySigns.Reverse());
            CurrentGambleAttempt = currentGambleAttempt;
			_playerCardNumber = playerCardNumber;
			_playerCardSign = playerCardSign;
			_lastPickedCardSign = lastPickedCardSign;
            _cardHistorySigns.Push(_lastPickedCardSign);
			// A placeholder for the card about to be picked, replaced in StopSwitchingCards.
			_cardHistorySigns.Push(255);

			// These offsets move the two layouts along x for the current aspect ratio; other
			// ratios leave their positions unchanged.
			if (PositionMainInterface.myRatio == PositionMainInterface.Ratio._16_10)
			{  
				Elements.localPosition = new Vector3(0F,Elements.localPosition.y,Elements.localPosition.z);
				ElementsOver.localPosition = new Vector3(-0.17F,ElementsOver.localPosition.y,ElementsOver.localPosition.z);
			}
			else if (PositionMainInterface.myRatio == PositionMainInterface.Ratio._10_16)
			{
				Elements.localPosition = new Vector3(-0.064F,Elements.localPosition.y,Elements.localPosition.z);
				ElementsOver.localPosition = new Vector3(0.31F,ElementsOver.localPosition.y,ElementsOver.localPosition.z);
			}
			else if (PositionMainInterface.myRatio == PositionMainInterface.Ratio._9_15)
			{
				Elements.localPosition = new Vector3(-0.04F,Elements.localPosition.y,Elements.localPosition.z);
				ElementsOver.localPosition = new Vector3(0.13F,ElementsOver.localPosition.y,ElementsOver.localPosition.z);
			}
			else if (PositionMainInterface.myRatio == PositionMainInterface.Ratio._10_15)
			{
				Elements.localPosition = new Vector3(-0.103F,Elements.localPosition.y,Elements.localPosition.z);
				ElementsOver.localPosition = new Vector3(0.6F,ElementsOver.localPosition.y,ElementsOver.localPosition.z);
			}
			else if (PositionMainInterface.myRatio == PositionMainInterface.Ratio._3_4)
			{
				Elements.localPosition = new Vector3(-0.1664F,Elements.localPosition.y,Elements.localPosition.z);
				ElementsOver.localPosition = new Vector3(1.07F,ElementsOver.localPosition.y,ElementsOver.localPosition.z);
			}			
		}

		public void StartSwitchingCards()
		{			
			_switchCards = true;
		}

		public void StopSwitchingCards(int selectedCard)
		{
			_switchCards = false;
			if (selectedCard == 1)
			{
				// Choice 1 moves the sign on by one and wraps at 4, so sign 3 becomes 0.
				_playerCardSign = (_playerCardSign + 1) % 4;
			}

			_currentCard.GetComponent<Renderer>().material.mainTexture = CardTextures[_playerCardSign];  
            
			// Replaces the 255 placeholder on top with the sign just shown, so this should follow
			// Initialize once per pick.
			_cardHistorySigns.Pop();
			_cardHistorySigns.Push(_playerCardSign);

            FillHistoryCards();
        }



        public void FillHistoryCards()
        {
            var tempSigns = _cardHistorySigns.ToArray();

            for (int i = 0; i < _historyCards.Length; i++)
            {
                var item = _historyCards[i];
                if (i < tempSigns.Length)
                {
                    // Stack ToArray lists from the top down, so the newest card goes in the first
                    // slot; a 255 entry is drawn with the third history back.
                    item.GetComponent<Renderer>().material.mainTexture = (tempSigns[i] == 255) ? HistoryCardsBack[2] : HistoryTextures[tempSigns[i]];
                }
                else
                {
                    // History slots past the known cards show a face-down back.
                    item.GetComponent<Renderer>().material.mainTexture = HistoryCardsBack[2];
                }
            }
        }

        public void FillWinningsScale()
        {
            foreach (var item in _winValues)
            {
                // A row stays visible while its index is at or below the current attempt; for
                // attempt 2, rows 0 to 2 are shown.
                item.gameObject.SetActive(item.WinValueIndex <= CurrentGambleAttempt);
            }
        }
    }
}
