// Stand-in for the MSHTML interop assembly (stubs/mshtml): the document type that the export
// part reads the address of a loaded page from.
namespace mshtml
{
    public class HTMLDocument
    {
        public string url { get; set; }
    }
}
