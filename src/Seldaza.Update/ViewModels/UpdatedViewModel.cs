/*
 * View model of the up-to-date view, shown when a check with the dialog visible finds no update;
 * it displays the running application version and an OK command that ends the dialog.
 */
namespace Seldaza.Update.ViewModels
{
    #region Using Directives

    using Prism.Commands;

    using Seldaza.Update.Models;
    using Seldaza.Update.Models.Interfaces;
    using Seldaza.Update.ViewModels.Interfaces;

    #endregion

    public class UpdatedViewModel : Common.MVVM.ObservableItem, IUpdatedViewModel
    {
        #region Private Fields

        private readonly IUpdatedModel _updatedModel;

        private string _version;

        private DelegateCommand _okCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Version of new updated application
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
        /// Command to finish updating
        /// </summary>
        public DelegateCommand OkCommand
        {
            // Built on first read and reused afterwards.
            get { return _okCommand ?? (_okCommand = new DelegateCommand(OkCommandExecute)); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize new instance of <see cref="UpdatedViewModel"/>
        /// </summary>
        public UpdatedViewModel()
        {
            _updatedModel = new UpdatedModel();
            // Read once when the view model is created; later changes to the version are not
            // reflected.
            Version = _updatedModel.GetApplicationVersion();
        }

        #endregion
        
        #region Trivial command handlers
        
        /// <summary>
        /// <see cref="OkCommand"/> handler
        /// </summary>
        private void OkCommandExecute()
        {
            // Publishes UpdateFinished, which UpdateModel turns into closing the update window.
            _updatedModel.FinishUpdating();
        }
        
        #endregion
    }
}
