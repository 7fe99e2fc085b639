// Stand-in for the CefSharp browser engine (stubs/CefSharp), a renderer that is not rebuilt here:
// the interfaces and types that the WebView part implements and calls, written from those callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CefSharp.Structs;

namespace CefSharp
{
    public enum FilterStatus
    {
        NeedMoreData,
        Done,
        Error
    }

    public interface IBrowser
    {
    }

    public interface IFrame
    {
        bool IsMain { get; }
    }

    public interface IRequest
    {
        string Url { get; }
    }

    public interface IResponse
    {
        int StatusCode { get; set; }

        string StatusText { get; set; }

        string MimeType { get; set; }
    }

    public interface ICallback : IDisposable
    {
        void Continue();
    }

    public interface IMenuModel
    {
        void Clear();
    }

    /// <summary>
    /// Sees a response body before the page does.
    /// </summary>
    public interface IResponseFilter : IDisposable
    {
        bool InitFilter();

        FilterStatus Filter(Stream dataIn, out long dataInRead, Stream dataOut, out long dataOutWritten);
    }

    /// <summary>
    /// Serves one request of a custom scheme.
    /// </summary>
    public interface IResourceHandler : IDisposable
    {
        bool ProcessRequest(IRequest request, ICallback callback);

        void GetResponseHeaders(IResponse response, out long responseLength, out string redirectUrl);

        bool ReadResponse(Stream dataOut, out int bytesRead, ICallback callback);

        bool CanGetCookie(Cookie cookie);

        bool CanSetCookie(Cookie cookie);

        void Cancel();
    }

    public interface ISchemeHandlerFactory
    {
        IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request);
    }

    /// <summary>
    /// Told of every request the browser is about to make, and asked for a filter of each
    /// response.
    /// </summary>
    public interface IRequestHandler
    {
        void OnBeforeResourceLoad(IBrowser browser, IFrame frame, IRequest request);

        IResponseFilter GetResourceResponseFilter(IBrowser browser, IFrame frame, IRequest request, IResponse response);
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IBrowser browser, IFrame frame, IMenuModel model);
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IFrame frame)
        {
            Frame = frame;
        }

        public IFrame Frame { get; }
    }

    public static class ResourceHandler
    {
        private static readonly Dictionary<string, string> MimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".html", "text/html" },
            { ".htm", "text/html" },
            { ".css", "text/css" },
            { ".js", "text/javascript" },
            { ".png", "image/png" },
            { ".jpg", "image/jpeg" },
            { ".svg", "image/svg+xml" }
        };

        /// <summary>
        /// The MIME type of a file extension such as ".html"; unknown ones are plain bytes.
        /// </summary>
        public static string GetMimeType(string extension)
        {
            return MimeTypes.TryGetValue(extension ?? string.Empty, out var mimeType) ? mimeType : "application/octet-stream";
        }
    }
}

namespace CefSharp
{
    public class CefCustomScheme
    {
        public string SchemeName { get; set; }

        public ISchemeHandlerFactory SchemeHandlerFactory { get; set; }
    }

    public class CefSettings
    {
        internal List<CefCustomScheme> Schemes { get; } = new List<CefCustomScheme>();

        public void RegisterScheme(CefCustomScheme scheme)
        {
            Schemes.Add(scheme);
        }
    }

    /// <summary>
    /// The engine: it keeps the schemes it was started with.
    /// </summary>
    public static class Cef
    {
        internal static IReadOnlyList<CefCustomScheme> Schemes { get; private set; } = new CefCustomScheme[0];

        public static bool Initialize(CefSettings settings)
        {
            Schemes = settings.Schemes.ToArray();
            return true;
        }
    }
}

namespace CefSharp.Structs
{
    public class Cookie
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
