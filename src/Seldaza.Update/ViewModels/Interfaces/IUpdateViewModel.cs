/*
 * View model contract for the update dialog: the view to show now, events for finishing and
 * showing the description, and the after-check dialog flag.
 */
namespace Seldaza.Update.ViewModels.Interfaces
{
    #region Using Directives

    using System;

    #endregion

    public interface IUpdateViewModel
    {
        event EventHandler UpdateFinished;

        event EventHandler DescriptionShowed;

        object CurrentView { get; }

        void SetDialogState(bool canShowDialogAfterCheck);
    }
}
