using System.Collections.Generic;
using Common.Licensing.Enums;
using Common.Licensing.Models;
using Seldaza.Analytics;

namespace Seldaza.ImageLoader.Models
{
    /// <summary>
    /// Reports import counts split by licence state; each call sends one quantity event and one
    /// format event per group.
    /// </summary>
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
        /// Statuses other than Active and Trialing send nothing. A null or empty raw dictionary
        /// only skips the per-format events, while the total is always sent for the two tracked
        /// states.
        /// </summary>
        public void TrackLoadEvent(int notRawImagesCount, Dictionary<string, int> rawFilesCountDictionary, int totalCount)
        {
            var status = _licensingModel.GetSubscribeStatus();
            switch (status)
            {
                case SubscribeStatusEnum.Active:
                    {
                        _eventTracker.Welcome.TrackLoadImageQuantityUser(totalCount);
                        if (notRawImagesCount > 0)
                        {
                            // The "NotRAW " label keeps its trailing space, so anything matching
                            // on this key has to include it.
                            _eventTracker.Welcome.TrackLoadImageFormatUser("NotRAW ", notRawImagesCount);
                        }
                        if (rawFilesCountDictionary != null && rawFilesCountDictionary.Count > 0)
                        {
                            foreach (var pair in rawFilesCountDictionary)
                            {
                                _eventTracker.Welcome.TrackLoadImageFormatUser(pair.Key, pair.Value);
                            }
                        }

                        break;
                    }
                case SubscribeStatusEnum.Trialing:
                {
                    // Mirrors the Active branch but routes to the Trial events, so a change to
                    // one branch has to be repeated in the other.
                    _eventTracker.Welcome.TrackLoadImageQuantityTrial(totalCount);
                    if (notRawImagesCount > 0)
                    {
                        _eventTracker.Welcome.TrackLoadImageFormatTrial("NotRAW ", notRawImagesCount);
                    }
                    if (rawFilesCountDictionary != null && rawFilesCountDictionary.Count > 0)
                    {
                        foreach (var pair in rawFilesCountDictionary)
                        {
                            _eventTracker.Welcome.TrackLoadImageFormatTrial(pair.Key, pair.Value);
                        }
                    }

                    break;
                }
            }
        }
    }
}
