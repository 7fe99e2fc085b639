/*
 * Final step shown when no update is found with the dialog visible; constructing it builds
 * UpdatedViewModel, which reads the running version.
 */
namespace Seldaza.Update.Views.UserControls
{
    #region Using Directives

    using System.Windows.Controls;

    using Seldaza.Update.Views.UserControls.Interfaces;
    using Seldaza.Update.ViewModels;
    using Seldaza.Update.ViewModels.Interfaces;

    #endregion

    public partial class UpdatedView : UserControl, IUpdatedView
    {
        #region Private Fields

        private readonly IUpdatedViewModel _updatedViewModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize new instance of <see cref="UpdatedView"/>
        /// </summary>
        public UpdatedView()
        {
            InitializeComponent();

            _updatedViewModel = new UpdatedViewModel();
            // The OK command on this data context ends the whole update window.
            DataContext = _updatedViewModel;
        }

        #endregion
    }
}
