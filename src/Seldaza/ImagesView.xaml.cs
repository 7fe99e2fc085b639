/*
 * Shows the session's images in a list with the selected one beside it, processed and original,
 * and rebuilds the list from AllImages whenever an image-list event arrives. Selection goes both
 * ways: a click in the list is passed to the session, and SelectedImageChangedEvent from the
 * session sets the list and the two image panes. Screen-size images are loaded at most once per
 * image and kept on the image object; _loadCancellation holds the newest load's source so that a
 * later selection cancels an earlier load.
 */
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using Prism.Events;
using Seldaza.ImageLoader.Models;
using Seldaza.ImageLogic.Events;
using Seldaza.ImageLogic.ImageLogics.ImageContainer;
using Seldaza.ImageLogic.Interfaces;
using static Seldaza.ImageLogic.Events.CommonEvents.ImagesListEvents;

namespace Seldaza
{
    /// <summary>
    /// The session's images, kept in step with the session's events; the selected one is
    /// selected in the session and shown beside the list at screen size, processed and original.
    /// </summary>
    public partial class ImagesView : UserControl
    {
        private readonly LoaderModel _loaderModel = new LoaderModel();
        private CancellationTokenSource _loadCancellation;

        public ImagesView()
        {
            InitializeComponent();
            var eventAggregator = EventContainer.EventInstance.EventAggregator;
            // Each handler touches the list or image controls, hence the UI thread; the payloads
            // are ignored and the list is rebuilt from the session.
            eventAggregator.GetEvent<ImageAddFinished>().Subscribe(_ => Refresh(), ThreadOption.UIThread);
            eventAggregator.GetEvent<ImageRemove>().Subscribe(_ => Refresh(), ThreadOption.UIThread);
            eventAggregator.GetEvent<SessionCleared>().Subscribe(() =>
            {
                Refresh();
                // Passing null empties both panes and cancels any load still running for the old
                // session.
                OnSelectedImageChanged(null);
            }, ThreadOption.UIThread);
            eventAggregator.GetEvent<SelectedImageChangedEvent>().Subscribe(OnSelectedImageChanged, ThreadOption.UIThread);
        }

        private void Refresh()
        {
            list.ItemsSource = AllImages.InstanceGet.GetAllFullImages().ToList();
            // Setting SelectedItem raises SelectionChanged; OnSelectionChanged then finds the
            // session's own selection and does nothing.
            list.SelectedItem = AllImages.InstanceGet.GetSelectedFullImage();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The comparison keeps a selection that came from the session, as in Refresh or
            // OnSelectedImageChanged, from being selected again; a null item, as in an empty list,
            // is ignored.
            if (list.SelectedItem is IFullImage image && image != AllImages.InstanceGet.GetSelectedFullImage())
            {
                AllImages.InstanceSet.SelectImage(image);
            }
        }

        /// <summary>
        /// Loads the screen-size images of a newly selected image once; a newer selection cancels
        /// the older load.
        /// </summary>
        private async void OnSelectedImageChanged(IFullImage image)
        {
            list.SelectedItem = image;
            _loadCancellation?.Cancel();
            // The local keeps this call's own source; after the await, the field may already hold
            // a newer one.
            var loadCancellation = _loadCancellation = new CancellationTokenSource();
            // Shows what is cached at once, or clears the panes for an image not yet loaded, so
            // the previous image does not linger during the load.
            ShowImages(image);
            // A non-null NewImage means the screen-size images were loaded earlier.
            if (image == null || image.NewImage != null)
            {
                return;
            }

            var fitToScreenImage = await _loaderModel.GetFitToScreenImage(image.OriginalUri.OriginalString, loadCancellation.Token);
            // A newer selection has cancelled this source, so the result is dropped rather than
            // written over the newer image's panes.
            if (fitToScreenImage == null || loadCancellation.IsCancellationRequested)
            {
                return;
            }

            // Kept on the image object, so selecting it again shows it without loading.
            image.NewImage = fitToScreenImage.NewImage;
            image.OriginalImage = fitToScreenImage.OriginalImage;
            ShowImages(image);
        }

        private void ShowImages(IFullImage image)
        {
            newImage.Source = image?.NewImage;
            originalImage.Source = image?.OriginalImage;
        }
    }
}
