/*
 * Setting an integer value also makes the label visible.
 */
namespace Assets.Scripts._Views.UIs.Labels
{
    public class GambleAttemptsLabelUI : LabelUI
    {
        public override void SetIntegerValue(int value)
        {
            Show(true);
            base.SetIntegerValue(value);
        }
    }
}
