// Stand-in for the MSHTML interop assembly (stubs/mshtml): the document interface that the export
// part reads the address of a loaded page from. It is a COM interface, so that the browser's
// document object casts to it; the address is read through IDispatch.
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [Guid("3050F55F-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface HTMLDocument
    {
        [DispId(1025)]
        string url { get; set; }
    }
}
