using System;
using System.Windows;
using Seldaza.ImageLogic.DataModels;
using Seldaza.MessageDialog.Views;
using Seldaza.Sounds;

namespace Seldaza.MessageDialog
{
	public class MessageDialogBox
	{
		/// <summary>
		/// Each thread keeps its own view reference; a new view is built on every call.
		/// </summary>
		[ThreadStatic]
		private static IMessageDialogView _dialogView;

		/// <summary>
		/// Kept per thread too, so dialogs closing on two threads each report their own button.
		/// </summary>
		[ThreadStatic]
		private static MessageBoxResult _dialogResult;

		private static readonly ISoundWorker _soundWorker;
		
		static MessageDialogBox()
		{
			_soundWorker = SoundWorker.Instance;
		}

		/// <summary>
		/// Returns only after the modal view has closed, because the Closed handler stores the
		/// result before ShowDialog returns.
		/// </summary>
		public static MessageBoxResult Show(MessageBoxInfo messageInfo)
		{
			InitializeDialog();

			_dialogView.Show(messageInfo);

			return _dialogResult;
		}

		public static MessageBoxResult Show(
			string content,
			string caption = null,
			MessageBoxButton messageButtons = MessageBoxButton.OK,
			string okButtonText = null,
			string yesButtonText = null,
			string noButtonText = null,
			string cancelButtonText = null,
			bool isSoundEnabled = true
			)
		{
			InitializeDialog(isSoundEnabled);

			_dialogView.Show(content, caption, messageButtons, okButtonText, yesButtonText, noButtonText, cancelButtonText);

			return _dialogResult;
		}

		private static void InitializeDialog(bool isSoundEnabled = true)
		{
			if (isSoundEnabled)
			{
				_soundWorker.Play(SoundEnum.Attention);
			}

			// A WPF window cannot be shown again after Close, so every call needs a fresh view.
			_dialogView = new MessageDialogView();
			_dialogView.MessageDialogClosed += OnMessageDialogClosed;

			// Any failure here, such as no current Application, is swallowed so the dialog still
			// opens, only without an owner.
			try
			{
				// IsVisible have to be checked as in some scenarios MainWindow is marked as visible but events with callbacks won't work (ex waiting on server)
				// https://github.com/dotnet/wpf/issues/1472/
				if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
				{
					_dialogView.Owner = Application.Current.MainWindow;
					_dialogView.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				}
				else
				{
					// With no usable owner, the window opens at its own stored position instead of
					// being centred.
					_dialogView.WindowStartupLocation = WindowStartupLocation.Manual;
				}
			}
			catch (Exception)
			{
				// ignored
			}
		}

		/// <summary>
		/// Closing without a button reports None, the view's unset result.
		/// </summary>
		private static void OnMessageDialogClosed(object sender, MessageBoxResult e)
		{
			_dialogResult = e;
		}
	}
}
