/*
 * Runs a Python HTTP server that serves a folder on a free loopback port, points the program's
 * update address at it through an environment variable, and waits until the port accepts
 * connections. Dispose clears the variable and stops the process. The variable is process-wide, so
 * each instance should be disposed before another is created.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Seldaza.Update.Helpers;

namespace Seldaza.Tests.Update
{
    /// <summary>
    /// The update server stand-in (python3 -m http.server) serving a folder on 127.0.0.1, with
    /// the program's update setting pointed at it while it runs.
    /// </summary>
    internal sealed class UpdateServer : IDisposable
    {
        private readonly Process _process;

        public UpdateServer(string folder)
        {
            // Binding to port 0 and stopping right away finds a free port number for the server to
            // use.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // Both output streams are redirected, which keeps the server's log out of the console.
            _process = Process.Start(new ProcessStartInfo("python3", $"-m http.server {port} --bind 127.0.0.1 --directory \"{folder}\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            });
            Address = $"http://127.0.0.1:{port}/";
            Environment.SetEnvironmentVariable(HttpRequestHelper.ServerAddressSetting, Address);

            // Up to 100 attempts 100 ms apart, about ten seconds in all; the first connection that
            // succeeds ends the wait, and if none does, a TimeoutException is thrown.
            for (var attempt = 0; attempt < 100; attempt++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("The update server did not start.");
        }

        /// <summary>
        /// Folder of files to serve, copied beside the test assembly.
        /// </summary>
        public static string StandInFolder => Path.Combine(Path.GetDirectoryName(typeof(UpdateServer).Assembly.Location), "update-server");

        public string Address { get; }

        public void Dispose()
        {
            // Clearing the variable first means later code no longer picks up this server's
            // address.
            Environment.SetEnvironmentVariable(HttpRequestHelper.ServerAddressSetting, null);
            if (!_process.HasExited)
                _process.Kill();
            _process.Dispose();
        }
    }
}
