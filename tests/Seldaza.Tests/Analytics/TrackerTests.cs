/*
 * Tests two parts of the analytics code: the image-count buckets that a category tracker turns
 * into labels, and that sending an event goes out through the process-wide default web proxy. The
 * proxy test swaps WebRequest.DefaultWebProxy for a local listener, so it shares global state with
 * anything else sending requests in the same run, and it puts the old proxy back in finally.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Seldaza.Analytics;
using Seldaza.Analytics.CategoryTrackers;
using Xunit;

namespace Seldaza.Tests.Analytics
{
    public class TrackerTests
    {
        /// <summary>
        /// Subclass that exposes the protected bucketing method through Label; the base constructor
        /// takes a category name, so a fixed one is passed.
        /// </summary>
        private class LabelTracker : BaseCategoryTracker
        {
            public LabelTracker() : base("Test") { }

            public string Label(int count) => GetLabelByImagesCount(count);
        }

        /// <summary>
        /// Counts 2 through 100 fall in buckets of ten, 1 has its own label, and everything above
        /// 100 shares one open bucket; zero is expected to share the 2-10 label. For example, 37
        /// lies in 31-40.
        /// </summary>
        [Theory]
        [InlineData(1, "one image")]
        [InlineData(0, "2-10 images")]
        [InlineData(2, "2-10 images")]
        [InlineData(10, "2-10 images")]
        [InlineData(11, "11-20 images")]
        [InlineData(37, "31-40 images")]
        [InlineData(100, "91-100 images")]
        [InlineData(101, "101 and more images")]
        public void GetLabelByImagesCount_BucketsCounts(int count, string label)
        {
            Assert.Equal(label, new LabelTracker().Label(count));
        }

        /// <summary>
        /// The proxy is a listener on this machine, so the hit goes no further than its first line.
        /// </summary>
        [Fact]
        public async Task TrackEvent_PostsToTheAnalyticsServiceThroughTheProxy()
        {
            // Port 0 lets the OS choose a free port, which is read back from LocalEndpoint to
            // build the proxy.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var proxy = WebRequest.DefaultWebProxy;
            // The tracker is expected to use the default proxy, so its HTTPS request reaches this
            // listener as a CONNECT tunnel request.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                // Accepting starts before the event is sent so the connection is not missed, and
                // the tracking call runs on another task so the test can read the proxy side
                // meanwhile.
                var accept = listener.AcceptTcpClientAsync();
                var track = Task.Run(() => new GoogleEventTracker().Login.TrackLoginViewLoading());

                // The 20-second cap turns a tracker that never connects into a failed assertion
                // instead of a hung test.
                Assert.True(await Task.WhenAny(accept, Task.Delay(TimeSpan.FromSeconds(20))) == accept, "No request reached the proxy.");
                using (var client = await accept)
                {
                    var requestLine = new StreamReader(client.GetStream()).ReadLine();
                    Assert.Equal("CONNECT www.google-analytics.com:443 HTTP/1.1", requestLine);
                }
                // Awaiting the tracking task after the proxy side is closed makes any exception it
                // threw fail the test.
                await track;
            }
            finally
            {
                // Restoring the proxy in finally keeps later requests in the process from going to
                // a stopped listener.
                WebRequest.DefaultWebProxy = proxy;
                listener.Stop();
            }
        }
    }
}
