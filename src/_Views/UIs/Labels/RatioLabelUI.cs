/*
 * Lets callers write any text without number formatting and without changing ShownValue.
 */
namespace Assets.Scripts._Views.UIs.Labels
{
    public class RatioLabelUI : LabelUI
    {
        public void SetStringValue(string value)
        {
            SetText(value);
        }
    }
}
