/*
 * Checking step of the update window; constructing it builds CheckUpdateViewModel, and through it
 * CheckUpdateModel, so every new instance starts a fresh update check.
 */
namespace Seldaza.Update.Views.UserControls
{
    #region Using Directives

    using System.Windows.Controls;

    using Seldaza.Update.Views.UserControls.Interfaces;
    using Seldaza.Update.ViewModels;
    using Seldaza.Update.ViewModels.Interfaces;

    #endregion

    public partial class CheckUpdateView : UserControl, ICheckUpdateView
    {
        #region Private Fields

        private readonly ICheckUpdateViewModel _checkUpdateViewModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize new instance of <see cref="CheckUpdateView"/>
        /// </summary>
        public CheckUpdateView()
        {
            InitializeComponent();

            _checkUpdateViewModel = new CheckUpdateViewModel();
            // Each control owns its own view model, and UpdateModel creates a new control for
            // every step change.
            DataContext = _checkUpdateViewModel;
        }

        #endregion
    }
}
