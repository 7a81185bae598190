/*
 * A counting label whose end of counting raises FreeSpinsCountFinishedSignal in place of the base
 * CountingFinishedSignal; the signal is created before base.Awake runs.
 */
using Assets.Scripts._Views.Signals;

namespace Assets.Scripts._Views.UIs.Labels
{
    public class BonusLabelUI : LabelUI
    {
        public FreeSpinsCountFinishedSignal FreeSpinsCountFinishedSignal { get; set; }

        protected override void Awake()
        {
            FreeSpinsCountFinishedSignal = new FreeSpinsCountFinishedSignal();
            base.Awake();
        }

        protected override void OnCountingFinished()
        {
            FreeSpinsCountFinishedSignal.Dispatch();
        }
    }
}
