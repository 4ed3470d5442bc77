using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CommunityToolkit.Mvvm.Messaging;
using DalneLia.Infrastructure;
using DalneLia.Network;
using DalneLia.Registry;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Kernel.Parameter;
using DriverCommand.Core.Kernel.Update;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.CustomException;
using DriverCommand.Core.Models.Notification;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.ServerCommunication;
using DriverCommand.Core.Models.Settings;
using DriverCommand.Core.Models.Update;
using DriverCommand.Core.Models.Utilities;
using DriverCommand.Core.ViewModels;
using DriverCommand.Models;
using IxmeNix.Implementation;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.WebAPI.V2;

using NLog;
using Stubs.Windows.Registry;
using Xunit;
using ITaskConsumer = DriverCommand.Core.Models.Update.ITaskConsumer;
using TaskConsumer = DriverCommand.Core.Models.Update.TaskConsumer;

namespace DriverCommand.Tests
{
    /// <summary>
    /// The stand-in of the maker's web services (stubs/WebServices) as a process on a free port, and the
    /// server host setting pointing the clients at it while a test class runs.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        private readonly int _port;
        private Process _process;

        public StandInServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Start();
            Environment.SetEnvironmentVariable(QueryUrlFactory.ServerHostVariable, $"http://127.0.0.1:{_port}");
        }

        /// <summary>Started again, it has forgotten the tokens it issued.</summary>
        public void Restart()
        {
            Stop();
            Start();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(QueryUrlFactory.ServerHostVariable, null);
            Stop();
        }

        private void Start()
        {
            _process = Process.Start(new ProcessStartInfo("dotnet", $"exec \"{Path.Combine(AppContext.BaseDirectory, "Stubs.WebServices.dll")}\" --urls http://127.0.0.1:{_port}") { RedirectStandardOutput = true });
            _process.OutputDataReceived += (_, _) => { };
            _process.BeginOutputReadLine();
            Assert.True(SpinWait.SpinUntil(IsListening, 30000));
        }

        private void Stop()
        {
            _process.Kill();
            _process.WaitForExit();
            _process.Dispose();
        }

        private bool IsListening()
        {
            try
            {
                using var client = new TcpClient("127.0.0.1", _port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// The app's clients of the driver repack and app release servers, built as the app's locator builds
    /// them (the repack server's in the debug update mode, whose credentials stubs/WebServices/data.json
    /// lists), against the stand-in. The machine is a TestBook14 on Windows 11.
    /// </summary>
    public class WebServicesTests : IClassFixture<StandInServer>, IDisposable
    {
        private readonly StandInServer _server;
        private readonly ILogger _log = LogManager.CreateNullLogger();
        private readonly RepositoryParameter _repository = new RepositoryParameter();
        private readonly DriverServerQueryService _query = new DriverServerQueryService(QueryUrlFactory.GetDriverQueriier(UpdateMode.debug), QueryUrlFactory.GetFirmwareQueriier(UpdateMode.debug));
        private readonly MachineInfoModel _machine;

        public WebServicesTests(StandInServer server)
        {
            _server = server;
            var registry = new InMemoryRegistry();
            registry.SetValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuildNumber", "22631");
            var wmi = Fake.Of<IInfrastructure>((nameof(IInfrastructure.GetDevicePrimaryModelName), _ => "TestBook14"),
                (nameof(IInfrastructure.GetDeviceSecondModelName), _ => "TestBook 14 G1"), (nameof(IInfrastructure.GetBiosInformation), a => (string)a[0] == "SMBIOSBIOSVersion" ? "TB14.305" : "SN-0042"));
            _machine = new MachineInfoModel(new WinNTRegistry(registry), _query, wmi, new Downloader(), new FileSystem(), Fake.Of<IConnection>());
        }

        // the details cache, and the update targets and their history the downloads leave
        public void Dispose()
        {
            var details = _repository.GetRepositoryForDetailResponse();
            details.Read().ToList().ForEach(details.Delete);
            var targets = _repository.GetRepositoryForUpdatableDriver();
            targets.Read().Where(x => x.ID == 102 || x.ID == 104).ToList().ForEach(targets.Delete);
            var history = _repository.GetRepositoryForUpdatableHistory();
            history.Read().Where(x => x.ID == 102 || x.ID == 104).ToList().ForEach(history.Delete);
        }

        private DriverChecker Checker(params IDriverFilter[] filters)
        {
            var checker = new DriverChecker(new ServerRepackDriversModel(_query, _machine, _log, _repository), filters, _query, _machine, QueryUrlFactory.GetDriverQueriier(UpdateMode.debug));
            checker.ReadITSettings(new ITSetting
            {
                Category = Enum.GetValues<DriverCategory>(),
                Severity = new[] { DriverSeverity.HIGH, DriverSeverity.MEDIUM },
            });
            return checker;
        }

        private IList<DriverDetailResponse> CheckForDrivers() => Checker().GetDriverDetailResponse();

        [Fact]
        public void CheckingForDrivers_GivesTheModelsLatestDriversOfTheSeveritiesAsked_WithDetails_AndItsLatestBios()
        {
            var found = CheckForDrivers();

            Assert.Equal(new[] { 102, 103, 902 }, found.Select(x => x.Id).Order());
            var audio = found.Single(x => x.Id == 102);
            Assert.Equal(("AudioStub", "6.0.9", 1, DriverCategory.Audio, "install.bat"), (audio.DriverName, audio.Version, audio.SubVersion, audio.Category, audio.Install_command));
            Assert.Equal(new[] { "HDAUDIO\\FUNC_01&VEN_10EC&DEV_0295" }, audio.Hw_id["Windows 11 (64-bit)"]);
            var bios = found.Single(x => x.Id == 902);
            Assert.Equal(("310", DriverCategory.Firmware, DriverSeverity.MEDIUM), (bios.Version, bios.Category, bios.Severity));
        }

        [Fact]
        public void TheServersLatestBios_IsOffered_AboveTheMachinesBios()
        {
            // the machine runs BIOS 305, the server's latest is 310
            var checker = Checker(new RemoteHardwareDriverFilter(_machine));

            Assert.Contains(checker.GetUpdateTask(checker.GetDriverDetailResponse()), x => x.ID == 902);
        }

        [Fact]
        public void ACheck_AfterTheServerForgotItsTokens_SignsInAgain_AndTakesTheDetailsItHoldsFromTheCache()
        {
            var first = CheckForDrivers();
            _server.Restart();

            var again = CheckForDrivers();

            Assert.Equal(first.Select(x => (x.Id, x.DriverName, x.Version, x.SHA56)), again.Select(x => (x.Id, x.DriverName, x.Version, x.SHA56)));
        }

        [Fact]
        public void Feedback_IsSent_AndTheSameAgainIsRefusedAsTooManyRequests()
        {
            var feedback = new FeedbackViewModel(_log, _query, _machine) { Rating = 9, Comment = "Found my audio driver." };

            feedback.Submit.Execute(null);
            Assert.True(feedback.IsFeedbackSentSuccessfully);

            feedback.Submit.Execute(null);
            Assert.False(feedback.IsFeedbackSentSuccessfully);
            Assert.True(feedback.IsTooManyRequestsError);
        }

        [Fact]
        public void SelfUpdateQuery_FindsTheCriticalUpdateOfTheInstalledApp_AndItsPackage_SigningInAgainWhenTheServerForgotItsToken()
        {
            // as SelfUpdateViewModel asks in the public update mode: the app's installed version, policy -> profiles -> detail
            var registry = new InMemoryRegistry();
            IxmeNixTestData.InstallMsiProduct(registry, AppParameter.DriverCommandGuid, "2.0.5");
            var products = new AppProductSearcher(new MsiProductSearcher(registry), new MsiProductSearcher(registry));
            var releaseServer = new AppServerQueryService(QueryUrlFactory.GetQuerier(UpdateMode.None));
            var policy = new UpdatePolicy(new AppRequestSearcher(products).GetUpdateRequests(ImmutableList.Create(AppParameter.DriverCommandGuid)),
                UpdateMode.None, IxmeNix.Parameter.PolicyParameter.QueryGroup, QueryType.Self);
            var selector = new ProfileSelector(new PreferVersionHigherThanLocalCriticalProfileSelector(products));

            var profile = selector.Select(QueryType.Self, releaseServer.GetPolicyResponse(policy)).Single();
            var detail = releaseServer.GetProfileDetail(profile);

            Assert.Equal(("2.1.0", PackagePriority.Critical), (detail.Version, detail.Priority));
            Assert.EndsWith("/files/DriverCommand_2.1.0.zip", detail.Package);

            // the restarted server refuses the held token; each query signs in again and still answers
            _server.Restart();
            Assert.Equal(profile.ID, Assert.Single(selector.Select(QueryType.Self, releaseServer.GetPolicyResponse(policy))).ID);
            _server.Restart();
            Assert.Equal("2.1.0", releaseServer.GetProfileDetail(profile)?.Version);
        }

        [Theory]
        [InlineData(102, true)]
        [InlineData(104, false)]
        public void ADriverDownload_IsValidatedByItsSha256_AndRefusedWhenItDoesNotMatch(int id, bool served)
        {
            var details = new ServerRepackDriversModel(_query, _machine, _log, _repository)
                .GetServerDriverList(new AllTypesQuery { os = "Windows 11 (64-bit)", model = "TestBook14", category = new[] { "Audio", "Card_Reader" } });
            var driver = new UpdatableDriverViewModel(Fake.Of<ITaskConsumer>(), new SyncDispatcher(), new UpdatableDriver(details.Single(x => x.Id == id)), DeviceCTA.Empty,
                _repository, _log, Fake.Of<IToastManager>(), Fake.Of<IToastNotificationFactory>(), Fake.Of<IToastTitleAndContent>(), Fake.Of<IConnection>());
            using var consumer = new TaskConsumer(1 + Enum.GetNames(typeof(DriverCategory)).Length, Fake.Of<IDriverRecord>(), new WeakReferenceMessenger(), new SyncDispatcher());
            try
            {
                if (served)
                {
                    consumer.ExecuteDownloadTaskAndValidateFile(driver);
                    Assert.True(driver.Validate());
                }
                else
                {
                    var refused = Assert.Throws<UpdateFailException>(() => { consumer.ExecuteDownloadTaskAndValidateFile(driver); });
                    Assert.Equal(UpdateErrorCode.DownloadedDataCorrupted, refused.ErrorCode);
                }
                Assert.True(File.Exists(driver.DownloadFullFilePath));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(driver.DownloadDirectory), true);
            }
        }
    }
}
