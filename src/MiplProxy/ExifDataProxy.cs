namespace MiplProxy
{
    /// <summary>
    /// The facts of an opened image that choose its preset and set up its rendering; each call
    /// of MiplData.GetExifData gives a new copy.
    /// </summary>
    public class ExifDataProxy
    {
        public bool IsRaw { get; set; }

        public bool IsTiff { get; set; }

        public bool IsApplePhoto { get; set; }

        public ColorProfileEnum ColorProfile { get; set; }

        public double DpiX { get; set; }

        public double DpiY { get; set; }
    }
}
