/*
 * Tests the update flow against a local UpdateServer serving a folder's files: the check finds a
 * newer version but not the same one, the description model gives version and text, installing
 * downloads the installer with loading events in order, and UpdateFinished stops a running
 * download. Results arrive as events on the shared aggregator; the static constructor subscribes
 * once and queues them in blocking collections so that each test can wait for them with a timeout.
 * The queues and subscriptions are static and outlive each test.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Prism.Events;
using Seldaza.ImageLogic.Events;
using Seldaza.Update.Helpers;
using Seldaza.Update.Models;
using Xunit;
using static Seldaza.ImageLogic.Events.CommonEvents.UpdateEvents;

namespace Seldaza.Tests.Update
{
    public class UpdateTests
    {
        private static readonly IEventAggregator EventAggregator = EventContainer.EventInstance.EventAggregator;
        private static readonly BlockingCollection<bool> CheckResults = new BlockingCollection<bool>();
        /// <summary>
        /// Events are kept as strings such as "started 4194304", so one list comparison checks both
        /// the values and their order.
        /// </summary>
        private static readonly BlockingCollection<string> LoadingEvents = new BlockingCollection<string>();

        static UpdateTests()
        {
            EventAggregator.GetEvent<CheckUpdateFinished>().Subscribe(CheckResults.Add);
            EventAggregator.GetEvent<LoadingStarted>().Subscribe(size => LoadingEvents.Add("started " + size));
            EventAggregator.GetEvent<LoadingProgressChanged>().Subscribe(loaded => LoadingEvents.Add("progress " + loaded));
            EventAggregator.GetEvent<LoadingFinished>().Subscribe(() => LoadingEvents.Add("finished"));
        }

        [Fact]
        public void Check_FindsNewerVersion_AndNotTheSameVersion()
        {
            using (new UpdateServer(UpdateServer.StandInFolder))
            {
                // The test relies on construction alone starting the check; its result comes back
                // through CheckUpdateFinished.
                new CheckUpdateModel();
                // Waits up to 20 seconds for the queued result.
                Assert.True(CheckResults.TryTake(out var isUpdateAvailable, 20000));
                Assert.True(isUpdateAvailable);
            }

            var sameVersionFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // The same major.minor.build as the running assembly, which the check must not report
            // as newer.
            File.WriteAllText(Path.Combine(sameVersionFolder, "version.txt"), new VersionHelper().GetApplicationVersion());
            using (new UpdateServer(sameVersionFolder))
            {
                new CheckUpdateModel();
                Assert.True(CheckResults.TryTake(out var isUpdateAvailable, 20000));
                Assert.False(isUpdateAvailable);
            }
        }

        [Fact]
        public void Description_GivesVersionAndText()
        {
            using (new UpdateServer(UpdateServer.StandInFolder))
            {
                var model = new UpdateDescriptionModel();

                Assert.Equal("1.1.0", model.GetUpdateVersion());
                Assert.Equal(File.ReadAllText(Path.Combine(UpdateServer.StandInFolder, "description.txt")), model.GetUpdateDescription());
            }
        }

        [Fact]
        public void Install_DownloadsTheInstaller_WithLoadingEventsInOrder()
        {
            var installer = File.ReadAllBytes(Path.Combine(UpdateServer.StandInFolder, "SeldazaSetup.exe"));
            using (new UpdateServer(UpdateServer.StandInFolder))
            {
                new UpdateDescriptionModel().InstallUpdate();

                var events = new List<string>();
                // Takes events until "finished" or until 20 seconds pass with none.
                while (LoadingEvents.TryTake(out var loadingEvent, 20000))
                {
                    events.Add(loadingEvent);
                    if (loadingEvent == "finished")
                        break;
                }

                // Exactly one progress event equal to the file's length holds only if a single
                // read delivers the whole installer, so that file has to fit in one 8192-byte
                // buffer.
                Assert.Equal(new[] { "started " + installer.Length, "progress " + installer.Length, "finished" }, events);
                Assert.Equal(installer, File.ReadAllBytes(new HttpRequestHelper().GetDownloadPath()));
            }
        }

        [Fact]
        public void UpdateFinished_DuringDownload_StopsIt_AndLeavesNoInstaller()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // 4 << 20 is 4,194,304 zero bytes, far more than one 8192-byte read, so the download
            // is still running when the first progress event arrives.
            File.WriteAllBytes(Path.Combine(folder, "SeldazaSetup.exe"), new byte[4 << 20]);
            var isCancelled = false;
            // This handler stays on the static aggregator after the test; isCancelled keeps it
            // from acting more than once.
            EventAggregator.GetEvent<LoadingProgressChanged>().Subscribe(_ =>
            {
                if (!isCancelled)
                {
                    isCancelled = true;
                    // The test expects FinishUpdating to reach the running download through
                    // UpdateFinished, which cancels _downloadCancellation.
                    new LoadUpdateModel().FinishUpdating();
                }
            });

            using (new UpdateServer(folder))
            {
                // Handlers without a thread option run inside the publish, so the cancel and the
                // following ThrowIfCancellationRequested both fall in the first loop pass.
                new HttpRequestHelper().DownloadApplicationAsync().Wait(20000);
            }

            var events = new List<string>();
            // TryTake without a timeout only drains what is already queued.
            while (LoadingEvents.TryTake(out var loadingEvent))
                events.Add(loadingEvent);
            Assert.True(isCancelled);
            Assert.Equal("started " + (4 << 20), events.First());
            // A single progress event shows that the loop stopped right after the first chunk.
            Assert.Single(events, loadingEvent => loadingEvent.StartsWith("progress"));
            Assert.DoesNotContain("finished", events);
            // Also checks that the catch deleted the partly written file at the shared temp path.
            Assert.False(File.Exists(new HttpRequestHelper().GetDownloadPath()));
        }
    }
}
