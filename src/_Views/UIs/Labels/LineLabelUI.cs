/*
 * Adds SetValueNew, which only forwards to SetIntegerValue.
 */
namespace Assets.Scripts._Views.UIs.Labels
{
    public class LineLabelUI : LabelUI
    {
        public void SetValueNew(int value)
        {
            SetIntegerValue(value);
        }
    }
}
