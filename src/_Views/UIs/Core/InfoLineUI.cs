/*
 * Drives a line of text and up to five symbol sprites that slides down by StartOffset while
 * ShowLine is true and back up otherwise. Update moves it a fixed step each frame and, while it is
 * hidden, resets the symbol sprites every frame. ShowWinnings fills the text from localized
 * strings and places each symbol sprite after the text; it needs children named Text and symbol0,
 * symbol1 and so on.
 */
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Enums;
using SmartLocalization;
using UniExtensions;
using UnityEngine;
 
namespace Assets.Scripts._Views.UIs.Core
{
    public class InfoLineUI : strange.extensions.mediation.impl.View
    {
        private const float ShowSpeed = 0.05f;
        private const float StartOffset = 0.25f;

        public Sprite[] SymbolsTextures;

        public int Linija;

        private bool _showLine;
        private float _startY;
        private float _destinationY;


        public bool ShowLine
        {
            set { _showLine = value; }
        }

        protected override void Start()
        {
            _startY = transform.position.y;
            // Both ends of the slide come from the position at startup: the shown position is 0.25
            // below it.
            _destinationY = _startY - StartOffset;

            base.Start();
        }

        private void Update()
        {
            float moveToY;
            if (_showLine)
            {
                moveToY = _destinationY;
            }
            else
            {
                ResetSimbols();
                moveToY = _startY;
            }

            // The step is 0.05 units per frame, not per second, so the 0.25 slide takes five
            // frames whatever the frame rate.
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(gameObject.transform.position.x, moveToY, gameObject.transform.position.z), ShowSpeed);
        }

        
        public void ShowWinnings(List<int> symbolIndexes, int[,] symbolIdsMatrix, int line, int winning, BetTypes betType)
        {
            string lineText;

            // Money amounts are in hundredths: 1250 shows as 12.50, with the current culture's
            // decimal separator. Other bet types show the plain integer.
            string winningFormatted = betType == BetTypes.Money ? string.Format("{0:0.00}", winning / 100d) : winning.ToString(CultureInfo.InvariantCulture);

            // A line of 255 or more drops the line number from the text and gets no sprite offset.
            if (line < 255)
            {
                lineText = LanguageManager.Instance.GetTextValue(Strings.InfoLine) + line + LanguageManager.Instance.GetTextValue(Strings.InfoLineWin) + winningFormatted;
            }
            else
            {
                lineText = LanguageManager.Instance.GetTextValue(Strings.InfoLineWin) + winningFormatted;
            }
            GameObject text = gameObject.FindChild("Text");
            text.GetComponent<TextMesh>().text = lineText;

            float spriteOffset = 0f;
            if (line < 10)
            {
                spriteOffset = 0.55f;
            }
            else if (line > 9 && line < 255)
            {
                spriteOffset = 0.62f;
            }

            for (int i = 0; i < symbolIndexes.Count; i++)
            {
                int row = symbolIndexes[i] / 5;
                int column = symbolIndexes[i] % 5;
                int index = 0;

                // -1 picks the second-to-last texture, and 0 to 254 pick the symbol id at that
                // grid cell; any other value falls back to texture 0.
                if (symbolIndexes[i] == -1)
                {
                    index = SymbolsTextures.Length - 2;
                }
                else if (symbolIndexes[i] <= 254)
                {
                    index = symbolIdsMatrix[row, column];
                }

                GameObject symbol = gameObject.FindChild("symbol" + i);
                symbol.GetComponent<SpriteRenderer>().sprite = SymbolsTextures[index];
                symbol.transform.position = new Vector3(text.GetComponent<Renderer>().bounds.min.x + spriteOffset + 0.15f * i, symbol.transform.position.y, symbol.transform.position.z);
            }
        }


        public void ShowMessage(string text)
        {
            GameObject textGameObject = gameObject.FindChild("Text");
            textGameObject.GetComponent<TextMesh>().text = text;
        }


        public void ResetSimbols()
        {
            for (int i = 0; i < 5; i++)
            {
                GameObject symbol = gameObject.FindChild("symbol" + i);
                // Sets sprites symbol0 to symbol4 to the last texture in SymbolsTextures.
                symbol.GetComponent<SpriteRenderer>().sprite = SymbolsTextures[SymbolsTextures.Length - 1];
            }
        }
    }
}
