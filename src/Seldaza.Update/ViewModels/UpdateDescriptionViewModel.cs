/*
 * View model of the description view, showing the offered version and release text and offering to
 * install now or be reminded later. Both values are fetched once in the constructor, so they stay
 * fixed for the life of the view; Install moves the dialog to the downloading view and starts the
 * download, while Remind closes the dialog without installing.
 */
namespace Seldaza.Update.ViewModels
{
    #region Using Directives

    using Prism.Commands;

    using Seldaza.Update.Models;
    using Seldaza.Update.Models.Interfaces;
    using Seldaza.Update.ViewModels.Interfaces;

    #endregion

    public class UpdateDescriptionViewModel : Common.MVVM.ObservableItem, IUpdateDescriptionViewModel
    {
        #region Private Fields

        private readonly IUpdateDescriptionModel _updateDescriptionModel;

        private string _version;
        private string _description;

        private DelegateCommand _remindCommand;
        private DelegateCommand _installCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Version of the update
        /// </summary>
        public string Version
        {
            get { return _version; }
            set
            {
                _version = value;
                RaisePropertyChanged(() => Version);
            }
        }

        /// <summary>
        /// Description of the update
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        /// <summary>
        /// Command to remind later
        /// </summary>
        public DelegateCommand RemindCommand
        {
            // Both commands are built on first read and then reused.
            get { return _remindCommand ?? (_remindCommand = new DelegateCommand(RemindCommandExecute)); }
        }

        /// <summary>
        /// Command to install update
        /// </summary>
        public DelegateCommand InstallCommand
        {
            get { return _installCommand ?? (_installCommand = new DelegateCommand(InstallCommandExecute)); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize new instance of <see cref="UpdateDescriptionViewModel"/>
        /// </summary>
        public UpdateDescriptionViewModel()
        {
            _updateDescriptionModel = new UpdateDescriptionModel();
            // Version parsing happens here, so a null or invalid version string makes this
            // constructor throw and the view is never created.
            Version = _updateDescriptionModel.GetUpdateVersion();
            // Stored exactly as the helper returns it, with no formatting applied.
            Description = _updateDescriptionModel.GetUpdateDescription();
        }

        #endregion

        #region Trivial command handlers

        private void RemindCommandExecute()
        {
            // Publishes UpdateFinished, which closes the update window without downloading.
            _updateDescriptionModel.RemindLater();
        }

        private void InstallCommandExecute()
        {
            // Publishes LoadUpdate, swapping this view for the downloading view, and then starts
            // the download.
            _updateDescriptionModel.InstallUpdate();
        }

        #endregion
    }
}
