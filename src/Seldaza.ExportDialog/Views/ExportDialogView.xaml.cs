/*
 * Code-behind for the export window. It gives each window its own view model, which loads saved
 * settings as it is built. It forwards text typed into the resolution field to the view model's
 * digit filter, and opens the window modally over the main window.
 */
using System.Windows;
using System.Windows.Input;
using Seldaza.ExportDialog.ViewModels;

namespace Seldaza.ExportDialog.Views
{
  /// <summary>
  /// Interaction logic for ExportDialog
  /// </summary>
  public partial class ExportDialogView
  {
    #region Constructors

    public ExportDialogView()
    {
      InitializeComponent();
      LoadDataContext();
    }
    #endregion


    #region Private methods

    private void LoadDataContext()
    {
      DataContext = new ExportDialogViewModel();
    }

    /// <summary>
    /// The cast assumes DataContext is still the ExportDialogViewModel set in the constructor.
    /// </summary>
    private void OnResolutionPreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      ((ExportDialogViewModel)DataContext).PreviewTextInputCommand.Execute(e);
    }

    #endregion

    #region Public methods

    public void ShowExportDialog()
    {
      // The owner is set before ShowDialog, which blocks until the window closes.
      Owner = Application.Current.MainWindow;
      ShowDialog();
    }

    #endregion
  }
}
