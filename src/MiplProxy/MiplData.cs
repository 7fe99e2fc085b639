/*
 * Wraps four native handles, and starts processing or fetches the original image by handing the
 * shared NativeModule callback and native image to overloads of the same name. Disposal releases
 * the handles in a fixed order: global effect, processor, image, then stop handle.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Windows.Media.Imaging;

namespace MiplProxy
{
    public partial class MiplData : IDisposable
    {
        private readonly StopProcessingHandle _stopProccesing;
        private readonly ImageHandle _image;
        private readonly ImageProcessorHandle _imageProcessor;
        private readonly ImageGlobalEffectHandle _imageGlobalEffect;

        public void StartProcessing()
        {
            // The callback and image come from static NativeModule members, so every instance
            // passes the same pair.
            StartProcessing(NativeModule.ProcessingCallback, NativeModule.NativeImage);
        }

        public BitmapSource GetOriginalImage()
        {
            return GetOriginalImage(NativeModule.NativeImage);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // The nested finally blocks make each later handle get released even if
                    // disposing an earlier one throws.
                    _imageGlobalEffect.Dispose();
                }
                finally
                {
                    try
                    {
                        _imageProcessor.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            _image.Dispose();
                        }
                        finally
                        {
                            _stopProccesing.Dispose();
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // After explicit disposal the handles are released, so finalization of this object is
            // no longer needed.
            GC.SuppressFinalize(this);
        }
    }
}
