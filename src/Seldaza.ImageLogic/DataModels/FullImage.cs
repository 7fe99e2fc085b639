/*
 * Models one loaded image: original and edited bitmaps, a thumbnail, the source URI, file info and
 * EXIF data. It implements IFullImage. Through ObservableItem, only IsChecked and SmallImage raise
 * change notifications, and only when the new value differs. The other properties are plain
 * auto-properties that raise nothing.
 */
using System;
using MiplProxy;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using Common.MVVM;
using Seldaza.ImageLogic.Interfaces;
using System.Linq.Expressions;

namespace Seldaza.ImageLogic.DataModels
{
    public class FullImage : ObservableItem, IFullImage
    {
        #region variables
        private bool _isChecked = false;
        private BitmapSource _smallImage;
        #endregion
        #region public property

        public BitmapSource NewImage { get; set; }

        public BitmapSource OriginalImage { get; set; }

        public Uri OriginalUri { get; set; }

        public ImageInfo ImageInfo { get; set; }

        public ExifDataProxy ExifData { get; set; }

        public List<ExifPropertyItem> ExifPropertyItems { get; set; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value)
                    return;
                _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }

        public BitmapSource SmallImage
        {
            get { return _smallImage; }
            set
            {
                if (_smallImage == value)
                    return;
                _smallImage = value;
                RaisePropertyChanged(() => SmallImage);
            }
        }

        #endregion

        /// <summary>
        /// Starts ExifPropertyItems as an empty list, so callers can add to it without a null
        /// check.
        /// </summary>
        public FullImage()
        {
            ExifPropertyItems = new List<ExifPropertyItem>();
        }

        /// <summary>
        /// Needs OriginalUri and ImageInfo to be set. Without them it throws a
        /// NullReferenceException.
        /// </summary>
        public string GetFileExtention()
        {
            var fileName = OriginalUri.OriginalString;
            // Uses ImageInfo.Extention when it is non-empty. Otherwise it takes the text after the
            // last dot of the URI string, so "C:\\a\\Photo.JPG" gives "jpg". With no dot, the
            // index -1+1 is 0 and the whole string comes back. Both results are lowercased.
            return string.IsNullOrEmpty(ImageInfo.Extention) ? fileName.Substring(fileName.LastIndexOf('.') + 1).ToLower() : ImageInfo.Extention.ToLower();
        }

    }
}
