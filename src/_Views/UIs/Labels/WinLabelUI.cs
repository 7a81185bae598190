namespace Assets.Scripts._Views.UIs.Labels
{
    public class WinLabelUI : LabelUI
    {
    }
}
