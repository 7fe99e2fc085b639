/*
 * Downloading step of the update window; constructing it builds LoadUpdateViewModel, whose model
 * subscribes to the download events, so this control must exist for progress to be shown.
 */
namespace Seldaza.Update.Views.UserControls
{
    #region Using Directives

    using System.Windows.Controls;

    using Seldaza.Update.Views.UserControls.Interfaces;
    using Seldaza.Update.ViewModels;
    using Seldaza.Update.ViewModels.Interfaces;

    #endregion

    public partial class LoadUpdateView : UserControl, ILoadUpdateView
    {
        #region Private Fields

        private readonly ILoadUpdateViewModel _loadUpdateViewModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize new instance of <see cref="LoadUpdateView"/>
        /// </summary>
        public LoadUpdateView()
        {
            InitializeComponent();

            _loadUpdateViewModel = new LoadUpdateViewModel();
            // The view model starts in its preparing state until the first LoadingStarted event.
            DataContext = _loadUpdateViewModel;
        }

        #endregion
    }
}
