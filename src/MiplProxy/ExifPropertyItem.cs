namespace MiplProxy
{
    /// <summary>
    /// One EXIF entry of the source file, in the form of a GDI+ property item so it can be
    /// written to an exported image.
    /// </summary>
    public class ExifPropertyItem
    {
        public int Id { get; set; }

        public int Len { get; set; }

        public short Type { get; set; }

        public byte[] Value { get; set; }
    }
}
