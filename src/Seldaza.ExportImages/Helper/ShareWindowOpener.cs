using System;
using Prism.Events;
using Seldaza.ExportImages.ViewModels;
using Seldaza.ExportImages.Views;
using Seldaza.ImageLogic.Enums;
using Seldaza.ImageLogic.Events;
using static Seldaza.ImageLogic.Events.CommonEvents.ShareImagesEvents;

namespace Seldaza.ExportImages.Helper
{
    /// <summary>
    /// Opens the share window of a service when its share event is published. Without a network
    /// the user may save the photos to disk instead, through the action the program gives.
    /// </summary>
    public class ShareWindowOpener
    {
        private readonly Action<ImageSelectionEnum> _saveToDisk;

        public ShareWindowOpener(Action<ImageSelectionEnum> saveToDisk)
        {
            _saveToDisk = saveToDisk;
            var eventAggregator = EventContainer.EventInstance.EventAggregator;
            eventAggregator.GetEvent<ShareFacebookEvent>().Subscribe(_ => Open(ExportTypeEnum.Facebook, () => new FacebookShareViewModel()), ThreadOption.UIThread);
            eventAggregator.GetEvent<ShareTwitterEvent>().Subscribe(_ => Open(ExportTypeEnum.Twitter, () => new TwitterShareViewModel()), ThreadOption.UIThread);
        }

        private void Open(ExportTypeEnum exportType, Func<ShareViewModelBase> createViewModel)
        {
            switch (ExportHelper.Instance.CheckExportType(exportType))
            {
                case ExportTypeEnum.Cancel:
                    return;
                case ExportTypeEnum.File:
                    _saveToDisk(ImageSelectionEnum.All);
                    return;
            }

            new ShareView(createViewModel()) { Owner = System.Windows.Application.Current.MainWindow }.Show();
        }
    }
}
