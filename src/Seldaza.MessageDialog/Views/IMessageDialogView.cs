/*
 * View contract for the message dialog: a caller can set Owner and startup location before calling
 * Show, and MessageDialogClosed carries the button result after the window closes.
 */
using System;
using System.Windows;
using Seldaza.ImageLogic.DataModels;

namespace Seldaza.MessageDialog.Views
{
	public interface IMessageDialogView
	{
		Window Owner { get; set; }

		WindowStartupLocation WindowStartupLocation { get; set; }

		event EventHandler<MessageBoxResult> MessageDialogClosed;

		void Show(MessageBoxInfo messageInfo);

		void Show(
			string content,
			string caption = null,
			MessageBoxButton messageButtons = MessageBoxButton.OK,
			string okButtonText = null,
			string yesButtonText = null,
			string noButtonText = null,
			string cancelButtonText = null
			);
	}
}
