namespace MiplProxy
{
    /// <summary>
    /// Result of opening an image file.
    /// </summary>
    public enum MiplReaderErrorCode
    {
        Succeeded,
        ErrorFileNotFound,
        ErrorFileType,
        ImageTooSmall,
        ErrorReading
    }
}
