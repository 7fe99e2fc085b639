/*
 * Holds the bindable state of a custom message dialog: caption, content, which of four buttons are
 * visible, and their labels. Show sets that state from a MessageBoxButton set plus optional label
 * overrides. Each button's command raises CloseRequest with the matching MessageBoxResult, and the
 * view listens for it to close itself. Defaults are set once in the constructor and never reset,
 * so a second Show on the same instance can only turn more buttons on and keeps any label it is
 * not given.
 */
using System;
using System.Windows;
using Common.MVVM;
using Seldaza.ImageLogic.DataModels;
using Seldaza.Localization;
using Prism.Commands;

namespace Seldaza.MessageDialog.ViewModels
{
	public class MessageDialogViewModel : ObservableItem, IMessageDialogViewModel
	{
		private readonly ILocalizator _localizator;

		private bool _isOkButtonVisible;
		private bool _isYesButtonVisible;
		private bool _isNoButtonVisible;
		private bool _isCancelButtonVisible;

		private string _caption;
		private string _content;
		private string _okButtonText;
		private string _yesButtonText;
		private string _noButtonText;
		private string _cancelButtonText;

		private DelegateCommand _okButtonCommand;
		private DelegateCommand _yesButtonCommand;
		private DelegateCommand _noButtonCommand;
		private DelegateCommand _cancelButtonCommand;

		public MessageDialogViewModel()
		{
			_localizator = new Localizator();

			// Must run after _localizator is assigned, because it reads the Yes, No and Cancel
			// labels from it.
			ResetDialog();
		}


		public event EventHandler<MessageBoxResult> CloseRequest;


		public bool IsOkButtonVisible
		{
			get => _isOkButtonVisible;
			set
			{
				_isOkButtonVisible = value;
				RaisePropertyChanged(() => IsOkButtonVisible);
			}
		}

		public bool IsYesButtonVisible
		{
			get => _isYesButtonVisible;
			set
			{
				_isYesButtonVisible = value;
				RaisePropertyChanged(() => IsYesButtonVisible);
			}
		}

		public bool IsNoButtonVisible
		{
			get => _isNoButtonVisible;
			set
			{
				_isNoButtonVisible = value;
				RaisePropertyChanged(() => IsNoButtonVisible);
			}
		}

		public bool IsCancelButtonVisible
		{
			get => _isCancelButtonVisible;
			set
			{
				_isCancelButtonVisible = value;
				RaisePropertyChanged(() => IsCancelButtonVisible);
			}
		}

		public string Caption
		{
			get => _caption;
			set
			{
				_caption = value;
				RaisePropertyChanged(() => Caption);
			}
		}

		public string Content
		{
			get => _content;
			set
			{
				_content = value;
				RaisePropertyChanged(() => Content);
			}
		}

		public string OkButtonText
		{
			get => _okButtonText;
			set
			{
				_okButtonText = value;
				RaisePropertyChanged(() => OkButtonText);
			}
		}

		public string YesButtonText
		{
			get => _yesButtonText;
			set
			{
				_yesButtonText = value;
				RaisePropertyChanged(() => YesButtonText);
			}
		}

		public string NoButtonText
		{
			get => _noButtonText;
			set
			{
				_noButtonText = value;
				RaisePropertyChanged(() => NoButtonText);
			}
		}

		public string CancelButtonText
		{
			get => _cancelButtonText;
			set
			{
				_cancelButtonText = value;
				RaisePropertyChanged(() => CancelButtonText);
			}
		}

		/// <summary>
		/// Each command is created on first read and cached, so later reads return the same
		/// instance.
		/// </summary>
		public DelegateCommand OkButtonCommand => _okButtonCommand ?? (_okButtonCommand = new DelegateCommand(OkButtonCommandExecute));

		public DelegateCommand YesButtonCommand => _yesButtonCommand ?? (_yesButtonCommand = new DelegateCommand(YesButtonCommandExecute));

		public DelegateCommand NoButtonCommand => _noButtonCommand ?? (_noButtonCommand = new DelegateCommand(NoButtonCommandExecute));

		public DelegateCommand CancelButtonCommand => _cancelButtonCommand ?? (_cancelButtonCommand = new DelegateCommand(CancelButtonCommandExecute));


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
			Caption = caption;
			Content = content;

			// Only sets flags to true, so it depends on ResetDialog having hidden all four buttons
			// first.
			SetButtonVisibility(messageButtons);
			SetButtonText(okButtonText, yesButtonText, noButtonText, cancelButtonText);
		}

		public void Show(MessageBoxInfo messageInfo)
		{
			// Only Text and Caption are passed, so this overload always shows a single OK button
			// with its default label.
			Show(
				messageInfo.Text,
				messageInfo.Caption
			);
		}

		private void SetButtonVisibility(MessageBoxButton messageButtons)
		{
			// Example: YesNo makes Yes and No visible while OK stays hidden. A value matching none
			// of these cases changes nothing.
			switch (messageButtons)
			{
				case MessageBoxButton.OK:
					IsOkButtonVisible = true;
					break;
				case MessageBoxButton.OKCancel:
					IsOkButtonVisible = true;
					IsCancelButtonVisible = true;
					break;
				case MessageBoxButton.YesNo:
					IsYesButtonVisible = true;
					IsNoButtonVisible = true;
					break;
				case MessageBoxButton.YesNoCancel:
					IsYesButtonVisible = true;
					IsNoButtonVisible = true;
					IsCancelButtonVisible = true;
					break;
			}
		}

		private void SetButtonText(
			string okButtonText = null,
			string yesButtonText = null,
			string noButtonText = null,
			string cancelButtonText = null
		)
		{
			// A null or empty argument keeps the current label. For example, "" leaves "OK", while
			// "Accept" replaces it.
			OkButtonText = string.IsNullOrEmpty(okButtonText) ? OkButtonText : okButtonText;
			YesButtonText = string.IsNullOrEmpty(yesButtonText) ? YesButtonText : yesButtonText;
			NoButtonText = string.IsNullOrEmpty(noButtonText) ? NoButtonText : noButtonText;
			CancelButtonText = string.IsNullOrEmpty(cancelButtonText) ? CancelButtonText : cancelButtonText;
		}

		/// <summary>
		/// The OK label is a fixed string; the other three labels are looked up by key.
		/// </summary>
		private void ResetDialog()
		{
			IsCancelButtonVisible = false;
			IsNoButtonVisible = false;
			IsYesButtonVisible = false;
			IsOkButtonVisible = false;

			OkButtonText = "OK";
			YesButtonText = _localizator.GetStringByKey("yes");
			NoButtonText = _localizator.GetStringByKey("no");
			CancelButtonText = _localizator.GetStringByKey("cancel");
		}

		private void OkButtonCommandExecute()
		{
			RaiseCloseRequest(MessageBoxResult.OK);
		}

		private void YesButtonCommandExecute()
		{
			RaiseCloseRequest(MessageBoxResult.Yes);
		}

		private void NoButtonCommandExecute()
		{
			RaiseCloseRequest(MessageBoxResult.No);
		}

		private void CancelButtonCommandExecute()
		{
			RaiseCloseRequest(MessageBoxResult.Cancel);
		}

		private void RaiseCloseRequest(MessageBoxResult dialogResult)
		{
			// With no subscriber, pressing a button does nothing and the dialog stays open.
			CloseRequest?.Invoke(this, dialogResult);
		}
	}
}
