/*
 * Declares the subscription checks a caller makes before processing or exporting images, plus the
 * batch limit and the recording of exported counts.
 */
using Seldaza.ImageLogic.Interfaces;
using System.Collections.Generic;

namespace Common.Licensing.Interfaces {

    public interface ISubscribeModel {
        bool CanUserExportImages(IEnumerable<string> extentions, int imagesCount = 1);
        bool CanUserProcessImages(int imagesCount, out bool canProcessPartially);
        bool CanExportNotRawOnly();
        int  GetBatchLimit();
        void SetExportedImagesCount(int exportedImagesCount);

        /// <summary>
        /// Because the sequence is passed by ref, an implementation can replace the caller's image
        /// sequence rather than only read it.
        /// </summary>
        void CheckImagesLimit(ref IEnumerable<IFullImage> temporaryImages);
    }

}
