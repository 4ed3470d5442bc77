using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CommunityToolkit.Mvvm.Messaging;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Update;
using DriverCommand.Core.ViewModels;
using DriverCommand.Models;
using Xunit;

namespace DriverCommand.Tests
{
    public class TaskConsumerTests
    {
        /// <summary>An update task whose download waits for a gate; it records what the consumer asks of it.</summary>
        private class Job : IUpdatable
        {
            private readonly List<string> _log;
            private bool _downloaded;
            public readonly ManualResetEventSlim Gate = new(true);
            public bool Fails;

            public Job(string name, int priority, List<string> log) { Name = name; Priority = priority; _log = log; }

            public string Name { get; }
            public int Priority { get; }
            public string ProductCode => Name;
            public bool IsCanceled { get; set; }
            public UpdateState StateAcquirement { get; private set; }
            public UpdateErrorCode ErrorCode { get; private set; }
            public string PackageDownloadLink => "";
            public double FileSize => 0;
            public string Version => "1";
            public string DownloadFullFilePath => "";
            public int DownloadProgress => 0;
            public void Download() { lock (_log) _log.Add("download " + Name); Gate.Wait(); if (Fails) throw new IOException(); _downloaded = true; }
            public bool Validate() => _downloaded;
            public void Install() { lock (_log) _log.Add("install " + Name); }
            public void Pause() { }
            public void Resume(bool needUpdateState = true) { }
            public void CancelDownload() { }
            public void SetUpdateFailed(UpdateErrorCode errorCode) => ErrorCode = errorCode;
            public void SetUpdateState(UpdateState updateState) => StateAcquirement = updateState;
        }

        private static TaskConsumer NewConsumer(IDriverRecord record = null, IMessenger messenger = null) =>
            // as the app's locator builds it: one queue per driver category plus one
            new(1 + Enum.GetNames(typeof(DriverCategory)).Length, record ?? Fake.Of<IDriverRecord>(), messenger ?? new WeakReferenceMessenger(), new SyncDispatcher());

        private static int DriverPriority(DriverCategory category) =>
            new UpdatableDriverViewModel(new UpdatableDriver(Drivers.Response(1, category)), null).Priority;

        [Fact]
        public void KBsFirst_ThenDriversByCategory_AreDownloadedAndInstalledInThatOrder()
        {
            var log = new List<string>();
            var started = new List<string>();
            var done = new CountdownEvent(3);
            using var consumer = NewConsumer();
            consumer.DownloadAdded += t => started.Add(t.Name);
            consumer.UpdateDone += _ => done.Signal();
            consumer.UpdateError += _ => done.Signal();

            consumer.Enqueue(new Queue<IUpdatable>(new IUpdatable[]
            {
                new Job("smartcard", DriverPriority(DriverCategory.SecuritySmartCard), log),
                new Job("audio", DriverPriority(DriverCategory.Audio), log),
                new Job("kb", 0, log),
            }));

            Assert.True(done.Wait(10000));
            Assert.Equal(new[] { "kb", "audio", "smartcard" }, started);
            Assert.Equal(new[] { "install kb", "install audio", "install smartcard" }, log.FindAll(x => x.StartsWith("install")));
        }

        [Fact]
        public void ThreeDownloadsRunAtOnce_AndATaskCancelledWhileWaiting_IsNeverDownloaded()
        {
            var log = new List<string>();
            var tasks = new List<Job>();
            for (var i = 0; i < 4; i++)
                tasks.Add(new Job("t" + i, 1, log));
            tasks.ForEach(t => t.Gate.Reset());
            var canceled = new ManualResetEventSlim();
            using var consumer = NewConsumer();
            consumer.UpdateCanceled += t => { if (t == tasks[3]) canceled.Set(); };

            consumer.Enqueue(new Queue<IUpdatable>(tasks));
            Assert.True(SpinWait.SpinUntil(() => log.Count == 3, 5000));
            Thread.Sleep(100);
            // the fourth waits for a free download slot
            Assert.Equal(3, log.Count);

            tasks[3].IsCanceled = true;
            tasks.ForEach(t => t.Gate.Set());
            Assert.True(canceled.Wait(5000));
            Assert.DoesNotContain("download t3", log);
        }

        /// <summary>
        /// Back online after the offline install: the offline network driver is removed once the started
        /// downloads have ended, and the installing dialog closes with the last install.
        /// </summary>
        [Theory]
        [InlineData(5, 0)]
        [InlineData(3, 2)]
        public void AfterTheOfflineInstall_EveryDownloadedDriverIsInstalled_AndTheDialogCloses(int count, int failing)
        {
            var log = new List<string>();
            var tasks = new List<Job>();
            for (var i = 0; i < count; i++)
                tasks.Add(new Job("t" + i, 1, log) { Fails = i >= count - failing });
            tasks.ForEach(t => t.Gate.Reset());
            var offline = true;
            var passStarted = new ManualResetEventSlim();
            var record = Fake.Of<IDriverRecord>(
                (nameof(IDriverRecord.IsOfflineDriverFileExist), _ => { passStarted.Set(); return offline; }),
                (nameof(IDriverRecord.DeleteRecordDriver), _ => { offline = false; return true; }));
            var messenger = new WeakReferenceMessenger();
            var closed = new ManualResetEventSlim();
            messenger.Register<string[]>(closed, (_, m) => { if (m[0] == "CloseNoButtonDialog") closed.Set(); });
            var done = new CountdownEvent(count);
            using var consumer = NewConsumer(record, messenger);
            consumer.UpdateDone += _ => done.Signal();
            consumer.UpdateError += _ => done.Signal();

            consumer.Enqueue(new Queue<IUpdatable>(tasks));
            // the first one validates while three download, the others end while the offline pass waits for them
            Assert.True(SpinWait.SpinUntil(() => log.Count == 3, 5000));
            tasks[0].Gate.Set();
            Assert.True(passStarted.Wait(5000));
            tasks.ForEach(t => t.Gate.Set());

            Assert.True(done.Wait(10000));
            Assert.Equal(count - failing, log.FindAll(x => x.StartsWith("install")).Count);
            Assert.True(closed.Wait(5000));
        }
    }
}
