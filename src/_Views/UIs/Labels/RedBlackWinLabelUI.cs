/*
 * A LabelUI that also carries a settable Limit.
 */
namespace Assets.Scripts._Views.UIs.Labels
{
    public class RedBlackWinLabelUI : LabelUI
    {
        public int Limit { get; set; }
    }
}
