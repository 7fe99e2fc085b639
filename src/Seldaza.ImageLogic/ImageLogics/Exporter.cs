using System;
using Seldaza.ImageLogic.Enums;
using Seldaza.ImageLogic.Events;
using Seldaza.ImageLogic.Helpers;
using static Seldaza.ImageLogic.Events.CommonEvents.ExportEvents;
using static Seldaza.ImageLogic.Events.CommonEvents.ShareImagesEvents;

namespace Seldaza.ImageLogic.ImageLogics
{
    /// <summary>
    /// The export folder (the user's pictures folder until one is set) and the target of the
    /// running export, learnt from the export and share events. The program creates it at start,
    /// so that it hears those events.
    /// </summary>
    public class Exporter
    {
        private static readonly Exporter _instance = new Exporter();

        private string _exportPath;
        private ExportTypeEnum _exportType = ExportTypeEnum.None;

        private Exporter()
        {
            var eventAggregator = EventContainer.EventInstance.EventAggregator;
            eventAggregator.GetEvent<ShowExportDialogEvent>().Subscribe(selection =>
            {
                if (selection != ImageSelectionEnum.None)
                    _exportType = ExportTypeEnum.File;
            });
            eventAggregator.GetEvent<ShareFacebookEvent>().Subscribe(_ => _exportType = ExportTypeEnum.Facebook);
            eventAggregator.GetEvent<ShareTwitterEvent>().Subscribe(_ => _exportType = ExportTypeEnum.Twitter);
        }

        public static Exporter Instance => _instance;

        public string GetDefaultExportPath()
        {
            return PathHelper.GetNormalizedFolderPath(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
        }

        /// <summary>
        /// The folder last set, or the default one.
        /// </summary>
        public string GetExportPath()
        {
            return string.IsNullOrEmpty(_exportPath) ? GetDefaultExportPath() : _exportPath;
        }

        public void SetExportPath(string exportPath)
        {
            _exportPath = exportPath;
        }

        public ExportTypeEnum GetExportType()
        {
            return _exportType;
        }
    }
}
