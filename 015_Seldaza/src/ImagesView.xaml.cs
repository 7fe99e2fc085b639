using System.Linq;
using System.Windows.Controls;
using Prism.Events;
using Seldaza.ImageLogic.Events;
using Seldaza.ImageLogic.ImageLogics.ImageContainer;
using Seldaza.ImageLogic.Interfaces;
using static Seldaza.ImageLogic.Events.CommonEvents.ImagesListEvents;

namespace Seldaza
{
    /// <summary>
    /// The session's images, kept in step with the session's events; the selected one is
    /// selected in the session.
    /// </summary>
    public partial class ImagesView : ListBox
    {
        public ImagesView()
        {
            InitializeComponent();
            var eventAggregator = EventContainer.EventInstance.EventAggregator;
            eventAggregator.GetEvent<ImageAddFinished>().Subscribe(_ => Refresh(), ThreadOption.UIThread);
            eventAggregator.GetEvent<ImageRemove>().Subscribe(_ => Refresh(), ThreadOption.UIThread);
            eventAggregator.GetEvent<SessionCleared>().Subscribe(Refresh, ThreadOption.UIThread);
            eventAggregator.GetEvent<SelectedImageChangedEvent>().Subscribe(image => SelectedItem = image, ThreadOption.UIThread);
        }

        private void Refresh()
        {
            ItemsSource = AllImages.InstanceGet.GetAllFullImages().ToList();
            SelectedItem = AllImages.InstanceGet.GetSelectedFullImage();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectedItem is IFullImage image && image != AllImages.InstanceGet.GetSelectedFullImage())
            {
                AllImages.InstanceSet.SelectImage(image);
            }
        }
    }
}
