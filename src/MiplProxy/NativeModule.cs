using System;

namespace MiplProxy
{
    /// <summary>
    /// Values shared by every call into the engine.
    /// </summary>
    internal static class NativeModule
    {
        /// <summary>
        /// Height that asks for the image at its own size.
        /// </summary>
        public const int NativeImage = 0;

        /// <summary>
        /// Callback given to the engine for processing progress; the program shows no engine
        /// progress, so it does nothing.
        /// </summary>
        public static readonly Action<double> ProcessingCallback = progress => { };
    }
}
