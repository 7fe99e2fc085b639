using System;
using Mipl;

namespace MiplProxy
{
    /// <summary>
    /// Signal that asks the engine to stop processing.
    /// </summary>
    internal class StopProcessingHandle : IDisposable
    {
        public volatile bool IsStopped;

        public void Dispose()
        {
            IsStopped = true;
        }
    }

    /// <summary>
    /// The opened image.
    /// </summary>
    internal class ImageHandle : IDisposable
    {
        public NativeImage Image { get; set; }

        public void Dispose()
        {
            Image?.Dispose();
            Image = null;
        }
    }

    /// <summary>
    /// The engine's processor for the opened image.
    /// </summary>
    internal class ImageProcessorHandle : IDisposable
    {
        public NativeProcessor Processor { get; set; }

        public void Dispose()
        {
            Processor?.Dispose();
            Processor = null;
        }
    }

    /// <summary>
    /// The processor whose global effect takes the preset's parameters.
    /// </summary>
    internal class ImageGlobalEffectHandle : IDisposable
    {
        public NativeProcessor Effect { get; set; }

        public void Dispose()
        {
            Effect = null;
        }
    }
}
