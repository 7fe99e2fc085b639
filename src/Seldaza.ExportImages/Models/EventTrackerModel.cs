/*
 * Reports image export events to analytics, choosing the event family from the licensing
 * subscription status checked at call time. Active subscribers get the user events and trial users
 * get the trial events. Any other status sends nothing. The tracker and licensing singleton are
 * fixed when the object is constructed.
 */
using Seldaza.Analytics;
using Seldaza.ExportImages.ViewModels;
using Seldaza.ImageLogic.Enums;
using System;
using System.Collections.Generic;
using Common.Licensing.Enums;
using Common.Licensing.Models;

namespace Seldaza.ExportImages.Models
{
    public class EventTrackerModel
    {
        private readonly IEventTracker _eventTracker;
        private readonly LicensingModel _licensingModel;

        public EventTrackerModel()
        {
            _eventTracker = new GoogleEventTracker();
            _licensingModel = LicensingModel.Instance;
        }

        /// <summary>
        /// As async void, it returns to the caller at the first await, so callers cannot await
        /// completion or catch its exceptions. Events are sent one after another, each awaited
        /// before the next.
        /// </summary>
        public async void TrackLoadEvent(ExportTypeEnum exportTargetEnum, Dictionary<string,int> filesExtentionCountDictionary, int totalCount)
        {
            var exportTarget = ExportTargetEnumToString(exportTargetEnum);

            switch (_licensingModel.GetSubscribeStatus())
            {
                case SubscribeStatusEnum.Active:
                    await _eventTracker.ImageEdit.TrackExportWhereUser(exportTarget, totalCount);
                    await _eventTracker.ImageEdit.TrackExportQuantityUser(totalCount);

                    // A null or empty dictionary skips only the per-format events; the target and
                    // quantity events have already been sent. For example, {"png": 3, "jpg": 2}
                    // sends two format events, with counts 3 and 2.
                    if (filesExtentionCountDictionary != null && filesExtentionCountDictionary.Count > 0)
                    {
                        foreach (var extentionPair in filesExtentionCountDictionary)
                        {
                            await _eventTracker.ImageEdit.TrackExportFormatUser(extentionPair.Key, extentionPair.Value);
                        }
                    }
                    break;
                case SubscribeStatusEnum.Trialing:
                    await _eventTracker.ImageEdit.TrackExportWhereTrial(exportTarget, totalCount);
                    await _eventTracker.ImageEdit.TrackExportQuantityTrial(totalCount);

                    // This mirrors the Active branch, but sends to the trial event family.
                    if (filesExtentionCountDictionary != null && filesExtentionCountDictionary.Count > 0)
                    {
                        foreach (var extentionPair in filesExtentionCountDictionary)
                        {
                            await _eventTracker.ImageEdit.TrackExportFormatTrial(extentionPair.Key, extentionPair.Value);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Turns the export target into the label sent with the event; any value without a case
        /// becomes "none".
        /// </summary>
        private string ExportTargetEnumToString(ExportTypeEnum exportTargetEnum)
        {
            switch (exportTargetEnum)
            {
                case ExportTypeEnum.Facebook:
                    return "facebook";
                case ExportTypeEnum.Twitter:
                    return "twitter";
                case ExportTypeEnum.File:
                    return "disk";
                default:
                    return "none";
            }
        }
    }
}
