using System;
using System.Collections.Generic;
using System.Linq;
using Common.Licensing.DataModels;
using Common.Licensing.Enums;
using Seldaza.ImageLogic.Enums;
using Seldaza.ImageLogic.ImageLogics;

namespace Common.Licensing.Helpers
{
    /// <summary>
    /// The plan's export rules. PhotosLeft is the count left this month, below 0 for a plan
    /// without a monthly limit; a BatchMaxCount of 0 or less sets no batch limit.
    /// </summary>
    internal class SubscribeHelper
    {
        /// <summary>
        /// The rules are checked in this order: a valid account, photos left this month, raw
        /// files on a plan without them, the batch size, then the photos left.
        /// </summary>
        public SubscribeResultEnum CanUserExportImages(UserData userData, int imagesCount, IEnumerable<string> extentions)
        {
            if (!userData.IsValid())
            {
                return SubscribeResultEnum.ProcessingError;
            }

            var photosLeft = Convert.ToInt32(userData.PhotosLeft);
            if (photosLeft == 0)
            {
                return SubscribeResultEnum.MonthLimitOutError;
            }

            var rawExtentions = ImageFileTypes.GetExtensionsWithoutPoint(ImageFileTypeEnum.RAW).ToList();
            if (Convert.ToInt32(userData.IsRawAllowed) <= 0 && extentions.Any(extention => rawExtentions.Contains(extention.ToLower())))
            {
                return SubscribeResultEnum.RawImagesError;
            }

            var batchMaxCount = Convert.ToInt32(userData.BatchMaxCount);
            if (batchMaxCount > 0 && imagesCount > batchMaxCount)
            {
                return SubscribeResultEnum.BatchCountError;
            }

            if (photosLeft > 0 && imagesCount > photosLeft)
            {
                return SubscribeResultEnum.ImagesCountError;
            }

            return SubscribeResultEnum.Succes;
        }
    }
}
