using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using DalneLia.Security.Cryptography;
using DriverCommand.Comm;
using DriverCommand.Comm.Service;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Models;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using NLog;
using NLog.Targets;
using PipeMethodCalls;
using PipeMethodCalls.NetJson;
using WUApiLib;
using Xunit;

namespace DriverCommand.Tests
{
    /// <summary>
    /// The app's connection calls the service serving its pipe in this process, as the app calls the
    /// installed service.
    /// </summary>
    public class DriverCommandServiceTests : IDisposable
    {
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private readonly string _pipeName = "DriverCommandTests_" + Guid.NewGuid().ToString("N");
        private readonly MethodCalledNamedpipedController _connection = new MethodCalledNamedpipedController();

        public DriverCommandServiceTests()
        {
            _ = ServicePipeHost.ServeAsync(_pipeName, _stop.Token);
            CommunicationMethodCalledNamedpipedHelper.PipeNameToInvokeService = _pipeName;
        }

        public void Dispose()
        {
            _stop.Cancel();
            foreach (var identity in new[] { Environment.UserName, "tempKey" })
            {
                RSAKeyContainer.DeleteKeyFromContainer(new CspParameters { KeyContainerName = "ixmenix_service_invoker_" + identity, Flags = CspProviderFlags.UseMachineKeyStore });
            }
        }

        [Fact]
        public async Task WindowsKB_ListedDownloadedWithProgressAndInstalled_ThroughTheService()
        {
            WindowsUpdateAgent.DownloadStepDelay = TimeSpan.FromSeconds(1);
            Assert.True(await _connection.CheckConnectess());

            // the seeded catalogue: not installed, not hidden, with KB in the title
            var expected = WindowsUpdateAgent.Catalogue.Where(u => !u.IsInstalled && !u.IsHidden && u.Title.Contains("KB")).ToList();
            var kbs = _connection.GetWindowsKBDetail();
            Assert.NotEmpty(expected);
            Assert.Equal(expected.Select(u => u.Title), kbs.Select(kb => kb.Name));
            Assert.Equal((double)expected[0].MaxDownloadSize, kbs[0].FileSize);
            // its ID is the article ID, as the KB checker builds the update target
            Assert.Equal(int.Parse(expected[0].KBArticleIDs[0]), new UpdatableWindowsKB(kbs[0]).ID);

            var title = expected[0].Title;
            Assert.Null(_connection.GetRemainingTime(title));
            var download = Task.Run(() => _connection.DownloadWindowsKB(title));
            var progress = 0;
            while (progress == 0 && !download.IsCompleted)
            {
                progress = _connection.GetRemainingTime(title)?.Progress ?? 0;
                await Task.Delay(100);
            }
            WindowsUpdateAgent.DownloadStepDelay = TimeSpan.Zero;
            await download;
            Assert.InRange(progress, 25, 100);
            Assert.True(expected[0].IsDownloaded);

            _connection.InstallWindowsKB(title);
            Assert.True(expected[0].IsInstalled);
            expected[0].IsInstalled = expected[0].IsDownloaded = false;
        }

        [Fact]
        public async Task SelfUpdate_StartsTheRestarterWhileTheLockExists_WhichStartsTheAppOnceTheInstallerIsDone()
        {
            // off Windows the restarter finds the app ("C:\Program Files/...") in its working folder, the checker's
            var workDir = Directory.CreateTempSubdirectory().FullName;
            var started = Path.Combine(workDir, "started");
            string Script(string path, string body)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
                File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
                return path;
            }
            Script(Path.Combine(workDir, PathParameter.AppAssemblyFullPath), $"touch '{started}'");
            var checker = Script(Path.Combine(workDir, PathParameter.SelfUpdateCheckerName), $"exec dotnet exec '{Path.Combine(AppContext.BaseDirectory, Path.ChangeExtension(PathParameter.SelfUpdateCheckerName, "dll"))}'");
            var installer = Script(Path.Combine(workDir, "SelfUpdater.sh"), "sleep 4");
            try
            {
                Assert.Equal("0", await _connection.ConnectServiceAsyncWithArgs(ServiceType.SelfUpdate, installer, "", PathParameter.SelfUpdateLockFullPath, checker));
                Assert.True(SpinWait.SpinUntil(() => File.Exists(started), 10000));
            }
            finally
            {
                File.Delete(PathParameter.SelfUpdateLockFullPath);
                Directory.Delete(workDir, true);
            }
        }

        [Fact]
        public async Task UnsignedOrAlteredCalls_AreRefused()
        {
            var signedArgs = new[] { "oem1.inf", Environment.UserName };
            var altered = new[] { "oem2.inf", Environment.UserName, MethodCalledNamedpipedInvoker.Sign(signedArgs) };
            foreach (var args in new[] { new[] { "oem1.inf" }, altered })
            {
                using var client = new PipeClient<IServiceInvoker>(new NetJsonPipeSerializer(), _pipeName);
                await client.ConnectAsync();
                var refusal = await Assert.ThrowsAsync<InvalidOperationException>(() => client.InvokeAsync(invoker => invoker.Invoke(ServiceType.DeleteDriver, args)));
                Assert.Contains("refused", refusal.Message);
            }
        }

        [Theory]
        [InlineData("oem1.inf /force", true)]
        [InlineData("oem1.inf", false)]
        public void DeleteDriver_RefusesNamesOutsideItsWhitelist(string driverName, bool refused)
        {
            var log = new MemoryTarget { Layout = "${message}" };
            LogManager.Setup().LoadConfiguration(builder => builder.ForLogger(typeof(DeleteDriverCommand).FullName).WriteTo(log));
            try
            {
                _connection.DeleteDriver(driverName);
                Assert.Equal(refused, log.Logs.Contains("Delete driver error info: invalid driver name."));
            }
            finally
            {
                LogManager.Configuration = null;
            }
        }
    }
}
