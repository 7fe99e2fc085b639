/*
 * Code-behind for the modal message dialog window. It creates its own view model as DataContext,
 * forwards Show calls to it, and then blocks in ShowDialog. When a button command raises
 * CloseRequest, the result is stored and the window closes. OnViewClosed reports that stored
 * result through MessageDialogClosed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Seldaza.ImageLogic.DataModels;
using Seldaza.MessageDialog.ViewModels;

namespace Seldaza.MessageDialog.Views
{
	public partial class MessageDialogView : Window, IMessageDialogView
	{
		private readonly IMessageDialogViewModel _messageDialogViewModel;

		/// <summary>
		/// Starts as MessageBoxResult.None, which is what gets reported if the window closes
		/// without a button command.
		/// </summary>
		private MessageBoxResult _messageDialogResult;

		public event EventHandler<MessageBoxResult> MessageDialogClosed;

		public MessageDialogView()
		{
			InitializeComponent();

			_messageDialogViewModel = new MessageDialogViewModel();
			_messageDialogViewModel.CloseRequest += OnCloseRequestEvent;

			DataContext = _messageDialogViewModel;
		}

		public void Show(MessageBoxInfo messageInfo)
		{
			_messageDialogViewModel.Show(messageInfo);

			ShowMessageDialog();
		}

		public void Show(
			string content,
			string caption = null,
			MessageBoxButton messageButtons = MessageBoxButton.OK,
			string okButtonText = null,
			string yesButtonText = null,
			string noButtonText = null,
			string cancelButtonText = null
			)
		{
			_messageDialogViewModel.Show(content, caption, messageButtons, okButtonText, yesButtonText, noButtonText, cancelButtonText);

			ShowMessageDialog();
		}

		private void ShowMessageDialog()
		{
			try
			{
				// A null MainWindow throws on the IsVisible check and lands in the catch, so the
				// dialog still opens, just without an owner.
				Window mainWindow = Application.Current.MainWindow;

				// IsVisible have to be checked as in some scenarios MainWindow is marked as visible but events with callbacks won't work (ex waiting on server)
				// https://github.com/dotnet/wpf/issues/1472/
				if (mainWindow.IsVisible)
				{
					Owner = Application.Current.MainWindow;
				}
			}
			catch (Exception)
			{
				// ignored
			}

			// Blocks until the window closes, so Show returns only after the user has chosen.
			ShowDialog();
		}

		private void OnCloseRequestEvent(object sender, MessageBoxResult e)
		{
			// Stored before Close so the closed handler reports this button's result.
			_messageDialogResult = e;

			Close();
		}

		private void OnViewClosed(object sender, EventArgs e)
		{
			MessageDialogClosed?.Invoke(this, _messageDialogResult);
		}

		private void OnViewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove is only valid while the left button is held, hence the check.
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				DragMove();
			}
		}
	}
}
