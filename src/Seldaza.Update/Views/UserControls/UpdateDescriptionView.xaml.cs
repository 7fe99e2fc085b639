/*
 * Description step of the update window; constructing it builds UpdateDescriptionViewModel, which
 * fetches the offered version and release text at once.
 */
namespace Seldaza.Update.Views.UserControls
{
    #region Using Directives

    using System.Windows.Controls;

    using Seldaza.Update.Views.UserControls.Interfaces;
    using Seldaza.Update.ViewModels;
    using Seldaza.Update.ViewModels.Interfaces;

    #endregion

    public partial class UpdateDescriptionView : UserControl, IUpdateDescriptionView
    {
        #region Private Fields

        private readonly IUpdateDescriptionViewModel _updateDescriptionViewModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize new instance of <see cref="UpdateDescriptionView"/>
        /// </summary>
        public UpdateDescriptionView()
        {
            InitializeComponent();

            _updateDescriptionViewModel = new UpdateDescriptionViewModel();
            // If fetching or parsing the version throws, the exception leaves this constructor
            // before this line runs.
            DataContext = _updateDescriptionViewModel;
        }

        #endregion
    }
}
