/*
 * Hosts one of four views held in fields, switching between them on NavigateToModule,
 * SingleImageLoaded, HideMainContent and CloseMainWindow, all handled on the UI thread because
 * each handler sets content.Content. The toolbar handlers import images through ImportModel, open
 * the export dialog or publish share events once LicensingModel allows the images' extensions and
 * count, and pass help, account and update actions on to LicensingModel and UpdateDialog. The
 * image session lives in AllImages, which the window reads for the selected, checked or all images
 * and clears when the user starts over.
 */
using System.ComponentModel;
using System.Windows;
using Common.Licensing.Models;
using Prism.Events;
using Seldaza.ExportDialog.DialogContainer;
using Seldaza.ExportImages.Views;
using Seldaza.ImageLoader.Models;
using Seldaza.ImageLogic.Common;
using Seldaza.ImageLogic.Enums;
using Seldaza.ImageLogic.Events;
using Seldaza.ImageLogic.ImageLogics.ImageContainer;
using Seldaza.ImportImages.Views;
using Seldaza.Update;
using static Seldaza.ImageLogic.Events.CommonEvents.CommonSettingEvents;
using static Seldaza.ImageLogic.Events.CommonEvents.NavigationEvents;
using static Seldaza.ImageLogic.Events.CommonEvents.ShareImagesEvents;

namespace Seldaza
{
    /// <summary>
    /// The content area follows the navigation events; the buttons reach the parts' entry points.
    /// The views are made once, so each hears the events from the start.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly IEventAggregator _eventAggregator = EventContainer.EventInstance.EventAggregator;
        private readonly ImportImagesView _importImagesView = new ImportImagesView();
        private readonly ImagesView _imagesView = new ImagesView();
        private readonly WaitResultView _waitResultView = new WaitResultView();
        private readonly ExportCompleteView _exportCompleteView = new ExportCompleteView();
        private readonly ImportModel _importModel = new ImportModel();

        public MainWindow()
        {
            InitializeComponent();
            content.Content = _importImagesView;
            // Read only here, so it shows the account as it was when the window was made.
            account.Text = $"{LicensingModel.Instance.GetUserEmail()} ({LicensingModel.Instance.GetSubscribeName()})";

            _eventAggregator.GetEvent<NavigateToModule>().Subscribe(OnNavigateToModule, ThreadOption.UIThread);
            // A single loaded image goes straight to the image view, with no navigation event
            // needed.
            _eventAggregator.GetEvent<SingleImageLoaded>().Subscribe(() => content.Content = _imagesView, ThreadOption.UIThread);
            _eventAggregator.GetEvent<CloseMainWindow>().Subscribe(OnCloseMainWindow, ThreadOption.UIThread);
            _eventAggregator.GetEvent<HideMainContent>().Subscribe(OnHideMainContent, ThreadOption.UIThread);
        }

        private void OnNavigateToModule(NavigateModuleNamesEnum module)
        {
            // A value not listed leaves the current view as it is.
            switch (module)
            {
                case NavigateModuleNamesEnum.ImportImages:
                    content.Content = _importImagesView;
                    break;
                case NavigateModuleNamesEnum.ImageList:
                case NavigateModuleNamesEnum.ImageView:
                    content.Content = _imagesView;
                    break;
                // Export and sharing use the same wait view, and below the same completion view.
                case NavigateModuleNamesEnum.WaitExport:
                case NavigateModuleNamesEnum.PrepareSharing:
                    content.Content = _waitResultView;
                    break;
                case NavigateModuleNamesEnum.ExportComplete:
                case NavigateModuleNamesEnum.SharingComplete:
                    content.Content = _exportCompleteView;
                    break;
            }
        }

        /// <summary>
        /// A cancelled export or share leaves the wait view for the images.
        /// </summary>
        private void OnHideMainContent()
        {
            // Only the wait view is replaced; when the completion or import view is showing, the
            // event changes nothing.
            if (content.Content == _waitResultView)
                content.Content = _imagesView;
        }

        private void OnCloseMainWindow(CloseWindowEnum closeWindow)
        {
            switch (closeWindow)
            {
                case CloseWindowEnum.Quit:
                    Close();
                    break;
                case CloseWindowEnum.StartOver:
                    // Starting over keeps the window open: the session is emptied and the import
                    // view shown again; only Quit closes the window.
                    AllImages.InstanceSet.ClearSession();
                    content.Content = _importImagesView;
                    break;
            }
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            // e.Cancel is never set, so the close always goes ahead after LicensingModel is
            // closed.
            LicensingModel.Instance.Close();
        }

        /// <summary>
        /// As async void, any exception from AddImagesOnHeader goes to the dispatcher, since no
        /// caller awaits it.
        /// </summary>
        private async void OnAddImages(object sender, RoutedEventArgs e)
        {
            var openFileDialog = OpenFileDialogHelper.CreateOpenFileDialog();
            // The file dialog is a Windows Forms one, hence the Forms DialogResult; a cancel adds
            // nothing.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                await _importModel.AddImagesOnHeader(openFileDialog.FileNames);
            }
        }

        private void OnExportSingle(object sender, RoutedEventArgs e)
        {
            var selectedImage = AllImages.InstanceGet.GetSelectedFullImage();
            // With no selected image the dialog opens without a licence check; otherwise the check
            // gets a one-element array holding that image's extension.
            if (selectedImage == null || LicensingModel.Instance.CanUserExportImages(new[] { selectedImage.GetFileExtention() }))
                ExportSettingDialog.ShowDialog(ImageSelectionEnum.Single);
        }

        private void OnExportChecked(object sender, RoutedEventArgs e)
        {
            // Only the checked images' extensions and count are checked here.
            if (LicensingModel.Instance.CanUserExportImages(AllImages.InstanceGet.GetCheckedImagesExtentions(), AllImages.InstanceGet.GetCheckedImagesCount()))
                ExportSettingDialog.ShowDialog(ImageSelectionEnum.Checked);
        }

        private void OnExportAll(object sender, RoutedEventArgs e)
        {
            if (CanUserExportAllImages())
                ExportSettingDialog.ShowDialog(ImageSelectionEnum.All);
        }

        private void OnShareFacebook(object sender, RoutedEventArgs e)
        {
            // Both share buttons publish true as the payload.
            if (CanUserExportAllImages())
                _eventAggregator.GetEvent<ShareFacebookEvent>().Publish(true);
        }

        private void OnShareTwitter(object sender, RoutedEventArgs e)
        {
            if (CanUserExportAllImages())
                _eventAggregator.GetEvent<ShareTwitterEvent>().Publish(true);
        }

        /// <summary>
        /// The plan's limits for all images of the session: sharing takes them all.
        /// </summary>
        private bool CanUserExportAllImages()
        {
            // Shared by Export All and both share buttons; it passes every image's extensions and
            // the session's image count.
            return LicensingModel.Instance.CanUserExportImages(AllImages.InstanceGet.GetAllImagesExtentions(), AllImages.InstanceGet.GetImagesCount());
        }

        private void OnCheckForUpdates(object sender, RoutedEventArgs e) => UpdateDialog.Show(false);

        private void OnTutorial(object sender, RoutedEventArgs e) => LicensingModel.Instance.ShowTutorial();

        private void OnHelp(object sender, RoutedEventArgs e) => LicensingModel.Instance.ShowHelp();

        private void OnSupport(object sender, RoutedEventArgs e) => LicensingModel.Instance.ShowSupport();

        private void OnFeedback(object sender, RoutedEventArgs e) => LicensingModel.Instance.ShowFeedback();

        private void OnSubscribe(object sender, RoutedEventArgs e) => LicensingModel.Instance.ShowSubscribe();

        private void OnLogout(object sender, RoutedEventArgs e) => LicensingModel.Instance.Logout();

        private void OnSound(object sender, RoutedEventArgs e) => _eventAggregator.GetEvent<ChangeSoundState>().Publish();
    }
}
