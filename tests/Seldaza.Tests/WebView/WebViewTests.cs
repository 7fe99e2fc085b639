/*
 * Tests the browser-side hooks of the web view. The request handler from WebViewModel announces
 * listed request URLs through the UriRequested event and copies listed response bodies through a
 * filter that also raises WebResponseReceived. The embedded-resource scheme handler serves pages
 * from the assembly. The small Request, Response and Callback classes carry just a URL, response
 * fields and a continue signal, so the handlers run without a browser. Subscriptions go to the
 * shared EventContainer aggregator and are never removed, so events raised by other tests in the
 * same run can reach them too.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using CefSharp;
using Seldaza.ImageLogic.Events;
using Seldaza.WebView.Helpers;
using Common.Licensing.DataModels;
using Seldaza.WebView.ViewModels;
using Xunit;
using static Seldaza.ImageLogic.Events.CommonEvents.WebEvents;

namespace Seldaza.Tests.WebView
{
    public class WebViewTests
    {
        private class Request : IRequest
        {
            public string Url { get; set; }
        }

        private class Response : IResponse
        {
            public int StatusCode { get; set; }
            public string StatusText { get; set; }
            public string MimeType { get; set; }
        }

        private class Callback : ICallback
        {
            /// <summary>
            /// Continue sets this event so a test can wait for a handler that finishes on another
            /// thread.
            /// </summary>
            public readonly ManualResetEventSlim Continued = new ManualResetEventSlim();
            public void Continue() => Continued.Set();
            public void Dispose() { }
        }

        private static IRequestHandler CreateRequestHandler()
        {
            // One URL is listed for request notification and another for response notification;
            // the filter test shows the response match also accepts a query string.
            var settings = new WebBrowserSettings(
                uriListToNotifyOnRequest: new List<string> { "https://api.seldaza.example/quit" },
                uriListToNotifyOnResponse: new List<string> { "https://api.seldaza.example/user" });
            return new WebViewModel(settings).GetRequestHandler();
        }

        [Fact]
        public void ListedRequest_ReachesUriRequested_UnlistedDoesNot()
        {
            var requested = new List<string>();
            EventContainer.EventInstance.EventAggregator.GetEvent<UriRequested>().Subscribe(requested.Add);
            var handler = CreateRequestHandler();

            // The browser and frame arguments are null, so the handler is expected to read only
            // the request.
            handler.OnBeforeResourceLoad(null, null, new Request { Url = "https://api.seldaza.example/quit" });
            handler.OnBeforeResourceLoad(null, null, new Request { Url = "https://elsewhere.example/quit" });

            Assert.Equal(new[] { "https://api.seldaza.example/quit" }, requested);
        }

        [Fact]
        public void ListedResponse_BodyReachesWebResponseReceivedUnchanged()
        {
            var received = new List<string>();
            EventContainer.EventInstance.EventAggregator.GetEvent<WebResponseReceived>().Subscribe(received.Add);
            var handler = CreateRequestHandler();
            const string body = "{\"success\":\"true\",\"data\":{\"email\":\"ä@example.com\"}}";

            // An unlisted URL gets no filter, so its body passes untouched.
            Assert.Null(handler.GetResourceResponseFilter(null, null, new Request { Url = "https://elsewhere.example/user" }, null));
            var filter = handler.GetResourceResponseFilter(null, null, new Request { Url = "https://api.seldaza.example/user?token=1" }, null);
            var dataIn = new MemoryStream(Encoding.UTF8.GetBytes(body));
            // The output buffer is as large as the input, so the whole body fits in one call and
            // the filter reports Done; the non-ASCII character checks that the body passes through
            // as UTF-8 bytes.
            var dataOut = new MemoryStream(new byte[dataIn.Length]);
            Assert.Equal(FilterStatus.Done, filter.Filter(dataIn, out _, dataOut, out _));

            Assert.Equal(new[] { body }, received);
            Assert.Equal(body, Encoding.UTF8.GetString(dataOut.ToArray()));

            // An output smaller than the input takes what fits and asks for the rest again.
            var smallOut = new MemoryStream(new byte[10]);
            Assert.Equal(FilterStatus.NeedMoreData, filter.Filter(new MemoryStream(Encoding.UTF8.GetBytes(body)), out var read, smallOut, out var written));
            // With 10 bytes of room, 10 bytes are read and 10 written, and they are the first 10
            // bytes of the body.
            Assert.Equal((10L, 10L), (read, written));
            Assert.Equal(Encoding.UTF8.GetBytes(body).Take(10), smallOut.ToArray());
        }

        [Fact]
        public void ResourceScheme_ServesEmbeddedPageWithMimeType_AndRefusesMissingOne()
        {
            var factory = new EmbeddedResourceSchemeHandlerFactory();

            // The handler is created from the scheme name alone, with the other arguments null.
            var handler = factory.Create(null, null, EmbeddedResourceSchemeHandlerFactory.SchemeName, null);
            var callback = new Callback();
            // ProcessRequest takes the request and signals readiness through the callback, which
            // the test waits for up to five seconds.
            Assert.True(handler.ProcessRequest(new Request { Url = "resource://res/trial.html" }, callback));
            Assert.True(callback.Continued.Wait(5000));
            var response = new Response();
            // The length reported in the headers sizes the buffer, and ReadResponse must fill it
            // exactly.
            handler.GetResponseHeaders(response, out var length, out _);
            var page = new MemoryStream(new byte[length]);
            handler.ReadResponse(page, out var read, new Callback());

            Assert.Equal("text/html", response.MimeType);
            Assert.Equal(200, response.StatusCode);
            Assert.Equal(length, read);
            // Checking the served text shows the page came from the embedded resource and not from
            // an empty stream.
            Assert.Contains("https://api.seldaza.example/continue-trial", Encoding.UTF8.GetString(page.ToArray()));

            var missing = factory.Create(null, null, EmbeddedResourceSchemeHandlerFactory.SchemeName, null);
            // A fresh handler is used for the missing page, which returns false instead of
            // throwing.
            Assert.False(missing.ProcessRequest(new Request { Url = "resource://res/missing.html" }, new Callback()));
        }
    }
}
