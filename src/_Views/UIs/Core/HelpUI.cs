/*
 * Fills the help screen's pay labels. Initialize caches each label's TextMesh, and UpdateLabels
 * needs that cache; it writes each label's base value scaled by the bet and, for flagged labels,
 * by the line count.
 */
using System.Globalization;
using Assets.Scripts.Enums;
using Assets.Scripts.Helpers;
using UnityEngine;

namespace Assets.Scripts._Views.UIs.Core
{
    public class HelpUI : strange.extensions.mediation.impl.View
    {
        public LabelValue[] Labels;

        public bool HideHelpOnGamble;

        private TextMesh[] _labelTexts;

        public void Initialize()
        {
            _labelTexts = new TextMesh[Labels.Length];
            for (int i = 0; i < Labels.Length; i++)
            {
                _labelTexts[i] = Labels[i].Label.GetComponent<TextMesh>();
            }
        }

        public void UpdateLabels(int currentBet, BetTypes betType, int lineNumber)
        {
            for (int i = 0; i < Labels.Length; i++)
            {
                // The first cast makes the product long, so large bets don't overflow int; base
                // 50, bet 20 and 10 lines give 10000, shown as 100.00 for money or 10000 for
                // credits.
                long value = (long)Labels[i].SymbolBaseValue * currentBet * (Labels[i].IncludeLineNumber ? lineNumber : 1);

                _labelTexts[i].text = betType == BetTypes.Money ? string.Format("{0:0.00}", value / 100d) : value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }
    }
}
