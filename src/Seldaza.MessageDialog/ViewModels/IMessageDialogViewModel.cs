/*
 * Contract for a dialog view model: Show fills in the text and buttons, and CloseRequest reports
 * the result of the button the user pressed.
 */
using System;
using System.Windows;
using Seldaza.ImageLogic.DataModels;

namespace Seldaza.MessageDialog.ViewModels
{
	public interface IMessageDialogViewModel
	{
		event EventHandler<MessageBoxResult> CloseRequest;

		void Show(
			string content,
			string caption = null,
			MessageBoxButton messageButtons = MessageBoxButton.OK,
			string okButtonText = null,
			string yesButtonText = null,
			string noButtonText = null,
			string cancelButtonText = null
			);

		void Show(MessageBoxInfo messageInfo);
	}
}
