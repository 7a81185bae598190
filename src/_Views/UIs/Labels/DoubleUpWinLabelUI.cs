/*
 * Uses LabelUI unchanged under its own type.
 */
namespace Assets.Scripts._Views.UIs.Labels
{
    public class DoubleUpWinLabelUI : LabelUI
    {
    }
}
