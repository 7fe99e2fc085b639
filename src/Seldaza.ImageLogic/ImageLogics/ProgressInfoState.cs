namespace Seldaza.ImageLogic.ImageLogics
{
    /// <summary>
    /// Progress of a long operation: its text, the current step and the total of steps.
    /// </summary>
    public class ProgressInfoState
    {
        public bool ProgressVisible { get; }

        public string ProgressOperation { get; }

        public int ProgressCurrent { get; }

        public int ProgressTotal { get; }

        public ProgressInfoState(bool progressVisible, string progressOperation, int progressCurrent, int progressTotal)
        {
            ProgressVisible = progressVisible;
            ProgressOperation = progressOperation;
            ProgressCurrent = progressCurrent;
            ProgressTotal = progressTotal;
        }
    }
}
