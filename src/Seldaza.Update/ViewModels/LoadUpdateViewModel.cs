/*
 * View model of the downloading view, exposing preparation, size and progress state for binding
 * together with the cancel and install commands. It starts in the preparing state; LoadUpdateModel
 * then raises LoadingStarted with the package size, ProgressChanged with the amount so far and
 * UpdateLoaded at the end, each on the UI thread, and the handlers here turn those into property
 * changes. Install starts the downloaded file and shuts the application down, while Cancel ends
 * the dialog.
 */
namespace Seldaza.Update.ViewModels
{
    #region Using Directives

    using Prism.Commands;

    using System;

    using Seldaza.Update.Models;
    using Seldaza.Update.Models.Interfaces;
    using Seldaza.Update.ViewModels.Interfaces;

    #endregion

    public class LoadUpdateViewModel : Common.MVVM.ObservableItem, ILoadUpdateViewModel
    {
        #region Private Fields

        private readonly ILoadUpdateModel _loadUpdateModel;

        /// <summary>
        /// Preparing stays true from construction until LoadingStarted arrives; IsLoaded becomes
        /// true once UpdateLoaded arrives.
        /// </summary>
        private bool _isPreparing;
        private bool _isLoading;
        private bool _isLoaded;
        /// <summary>
        /// Size and progress share one unit, since each progress value is compared with the size
        /// before it is shown.
        /// </summary>
        private double _packageSize;
        private double _packageProgress;

        private DelegateCommand _cancelCommand;
        private DelegateCommand _installCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Indicates if update is being prepared
        /// </summary>
        public bool IsPreparing
        {
            get { return _isPreparing; }
            set
            {
                _isPreparing = value;
                RaisePropertyChanged(() => IsPreparing);
            }
        }

        /// <summary>
        /// Indicates if update is being loaded
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                RaisePropertyChanged(() => IsLoading);
            }
        }

        /// <summary>
        /// Indicates if loading is finished
        /// </summary>
        public bool IsLoaded
        {
            get { return _isLoaded; }
            set
            {
                _isLoaded = value;
                RaisePropertyChanged(() => IsLoaded);
            }
        }

        /// <summary>
        /// Package size
        /// </summary>
        public double PackageSize
        {
            get { return _packageSize; }
            set
            {
                _packageSize = value;
                RaisePropertyChanged(() => PackageSize);
            }
        }

        /// <summary>
        /// Package progress
        /// </summary>
        public double PackageProgress
        {
            get { return _packageProgress; }
            set
            {
                _packageProgress = value;
                RaisePropertyChanged(() => PackageProgress);
            }
        }

        /// <summary>
        /// Command to cancel update
        /// </summary>
        public DelegateCommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(CancelCommandExecute)); }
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
        /// Initialize new instance of <see cref="LoadUpdateViewModel"/>
        /// </summary>
        public LoadUpdateViewModel()
        {
            _loadUpdateModel = new LoadUpdateModel();
            _loadUpdateModel.LoadingStarted += OnLoadingStarted;
            _loadUpdateModel.ProgressChanged += OnProgressChanged;
            _loadUpdateModel.UpdateLoaded += OnUpdateLoaded;

            // Set after the handlers are attached; it stays true until OnLoadingStarted clears it.
            IsPreparing = true;
        }

        #endregion

        #region Private Methods

        private void OnProgressChanged(object sender, double e)
        {
            // Values above the package size are dropped and the last accepted value stays: with a
            // size of 1000, progress 400 is shown and 1200 is ignored. Before LoadingStarted the
            // size is 0, so only a progress of 0 or less gets through.
            if (e <= PackageSize)
            {
                PackageProgress = e;
            }
        }

        private void OnUpdateLoaded(object sender, EventArgs e)
        {
            IsLoaded = true;
        }

        private void OnLoadingStarted(object sender, double e)
        {
            IsPreparing = false;
            // Progress is reset before the new size is stored, so a restarted download begins from
            // zero rather than from the previous value.
            PackageProgress = 0;
            PackageSize = e;
        }

        #endregion

        #region Trivial command handlers

        /// <summary>
        /// <see cref="CancelCommand"/> handler
        /// </summary>
        private void CancelCommandExecute()
        {
            // Publishes UpdateFinished, which closes the update window.
            _loadUpdateModel.FinishUpdating();
        }

        /// <summary>
        /// <see cref="InstallCommand"/> handler
        /// </summary>
        private void InstallCommandExecute()
        {
            // Starts the file at the helper's download path and then shuts the whole application
            // down.
            _loadUpdateModel.InstallUpdate();
        }

        #endregion
    }
}
