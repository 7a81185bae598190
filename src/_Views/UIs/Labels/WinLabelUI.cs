namespace Assets.Scripts._Views.UIs.Labels
{
    public class WinLabelUI : LabelUI
    {
        // The win counts away from the win down to 0 while the credit counts it in; a skip shows 0.
        public override void StartCounting(long win)
        {
            EndValue = 0;
            StartCounting(win, 0);
        }
    }
}
