/*
 * Contract for the update dialog's model: the view to show, events for view change, description
 * shown and finish, and the after-check dialog flag.
 */
namespace Seldaza.Update.Models.Interfaces
{
    #region Using Directives

    using System;

    #endregion

    public interface IUpdateModel
    {
        event EventHandler UpdateFinished;

        event EventHandler ViewChanged;

        event EventHandler DescriptionShowed;

        object GetCurrentView();

        void SetDialogState(bool canShowDialogAfterCheck);
    }
}
