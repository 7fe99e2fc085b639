/*
 * Contract for the download step's model: events for start with package size, progress and loaded,
 * plus ending or installing.
 */
namespace Seldaza.Update.Models.Interfaces
{
    #region Using Directives

    using System;

    #endregion

    public interface ILoadUpdateModel
    {
        event EventHandler<double> LoadingStarted;

        event EventHandler<double> ProgressChanged;

        event EventHandler UpdateLoaded;

        void FinishUpdating();

        void InstallUpdate();
    }
}
