/*
 * Shows a standard WPF message box, preceded by an attention sound, through one lazily created
 * shared instance. Calls to ShowMessage made while its box is still open return at once without
 * showing anything.
 */
using System.Windows;
using Seldaza.Sounds;

namespace Seldaza.MessageDialog
{
	public class MessageBoxWorker
	{
		#region Singleton

		private static object syncRoot = new object();
		private static MessageBoxWorker _instance;

		public MessageBoxWorker()
		{
			_soundWorker = SoundWorker.Instance;
		}

		public static MessageBoxWorker Instance
		{
			get
			{
				if (_instance == null)
				{
					// The second null check inside the lock stops two threads that both saw null
					// from each creating an instance.
					lock (syncRoot)
					{
						if (_instance == null)
						{
							_instance = new MessageBoxWorker();
						}
					}
				}

				return _instance;
			}
		}

		#endregion

		#region Fields

		private bool _isMessaging;

		private readonly ISoundWorker _soundWorker;

		#endregion

		#region Public methods

		public void ShowMessage(string message, string caption = null)
		{
			if (_isMessaging)
			{
				return;
			}

			_isMessaging = true;

			_soundWorker.Play(SoundEnum.Attention);

			// Dispatcher.Invoke blocks until the modal box closes, so _isMessaging stays true for
			// the whole time the box is shown.
			Application.Current.Dispatcher.Invoke(() => MessageBox.Show(Application.Current.MainWindow, message, caption));

			_isMessaging = false;
		}

		#endregion
	}
}
