namespace Seldaza.ImageLogic.ProgressStatusCollection
{
    /// <summary>
    /// IProgress status collection interface
    /// </summary>
    public interface IProgressStatusCollection
    {
        /// <summary>
        /// Get first progress status
        /// </summary>
        string GetFirstStatus();

        /// <summary>
        /// Get next progress status
        /// </summary>
        string GetNextStatus();
    }
}
