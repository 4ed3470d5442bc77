using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DalneLia.Repository;
using IxmeNix.DAL;
using IxmeNix.Implementation;
using IxmeNix.Interface;
using IxmeNix.Kernel;
using IxmeNix.Kernel.Database;
using IxmeNix.Kernel.Event;
using IxmeNix.Kernel.Notification;
using IxmeNix.Kernel.Registry;
using IxmeNix.Kernel.WebAPI;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Parameter;
using NLog;
using Stubs.Windows.Registry;
using Xunit;

namespace DriverCommand.Tests
{
    public class IxmeNixTaskTests
    {
        [Fact]
        public void AcceptedProfile_BecomesATask_WithPrerequisitesBeforeThoseThatNeedThem()
        {
            var ids = Enumerable.Range(0, 3).Select(_ => IxmeNixTestData.NewProfileId()).ToArray();
            var (main, needsShared, shared) = (ids[0], ids[1], ids[2]);
            var details = ids.Select(id => IxmeNixTestData.Detail(id, IxmeNixTestData.NewProductCode(), "1.0.0")).ToDictionary(x => x.ID);
            details[main].Dependances = new Collection<Dependence> { Edge(main, needsShared), Edge(main, shared), Edge(needsShared, shared) };
            var registry = new InMemoryRegistry();
            var database = NewDatabase(registry);
            var generator = new TaskGenerator(new ServerAnswers(details), database);
            var accepted = new AcceptedProfileGenerator(new UpdateActionReceiver(), database);
            UpdateTask task = null;
            accepted.GotUserPermission += profile => task = generator.Generate(profile);
            try
            {
                // the profile as a policy response lists it
                accepted.Generate(new UserRepliedEventArgs(UserReply.Accept, IxmeNixTestData.Profile(main, details[main].ProductCode, "1.0.0")));

                Assert.Equal(new[] { shared, needsShared }, task.Prerequisites.Select(x => x.TaskID));
                Assert.Equal(nameof(UpdateStatus.TaskGenerated), IxmeNixRegistry.GetValue(registry, UpdateStatusParameter.UpdateStatusKey, details[main].ProductCode));
            }
            finally
            {
                IxmeNixTestData.DeleteFromDatabase(ids);
            }
        }

        [Fact]
        public async Task DependancesId_AndTheBreadthFirstWalk_EndOnACycle()
        {
            var (id, prerequisite) = (IxmeNixTestData.NewProfileId(), IxmeNixTestData.NewProfileId());
            var detail = IxmeNixTestData.Detail(id, IxmeNixTestData.NewProductCode(), "1.0.0");
            detail.Dependances = new Collection<Dependence> { Edge(id, prerequisite), Edge(prerequisite, id) };

            // a TimeoutException if reading it never ends
            Assert.Equal(new[] { prerequisite }, await Task.Run(() => detail.DependancesId).WaitAsync(TimeSpan.FromSeconds(5)));
            Assert.Equal(new[] { id, prerequisite }, await Task.Run(() => new DependencesGraph(detail).BFSTransverse(id)).WaitAsync(TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public void Consumer_InstallsByPriority_AndOnlyUnpacksTheUpdatersOwnPackage_WithoutClosingIt()
        {
            using var server = new PackageServer();
            var log = Path.GetTempFileName();
            var tasks = new[] { ("lowest", PackagePriority.Lowest), ("optional", PackagePriority.Optional), ("critical", PackagePriority.Critical) }
                .Select(x => server.NewTask(x.Item1, x.Item2, $"echo {x.Item1} >> {log}"))
                .Append(server.NewTask("self", PackagePriority.Critical, $"echo self >> {log}", PolicyParameter.UpdaterGuid))
                .ToList();
            var closer = new CloseCommandGenerator();
            var closed = new List<string>();
            closer.Invoked += task => closed.Add(task.SoftwareName);

            var results = RunConsumer(tasks, closer);

            Assert.Equal(new[] { "critical", "self", "optional", "lowest" }, results.Select(x => x.Task.SoftwareName));
            Assert.All(results, x => Assert.Equal(UpdateResult.Success, x.Result));
            Assert.Equal(new[] { "critical", "optional", "lowest" }, File.ReadAllLines(log));
            // the self-update runs on the same context right after a task that was closed
            Assert.Equal(new[] { "critical", "optional", "lowest" }, closed);
        }

        [Fact]
        public void Consumer_ReportsEachFailureAsItsUpdateResult()
        {
            using var server = new PackageServer();
            var log = Path.GetTempFileName();
            var dependent = server.NewTask("dependent", PackagePriority.Optional, $"echo dependent >> {log}");
            dependent.Prerequisites.Enqueue(server.NewTask("prerequisite", PackagePriority.Optional, null));
            var tasks = new[]
            {
                server.NewTask("failing", PackagePriority.Optional, "exit 1"),
                server.NewTask("missing", PackagePriority.Optional, null),
                new UpdateTask("offline", IxmeNixTestData.NewProductCode(), "", $"http://127.0.0.1:{PackageServer.FreePort()}/a.zip", null, "1.0.0", PackagePriority.Optional),
                dependent
            };

            var results = RunConsumer(tasks).ToDictionary(x => x.Task.SoftwareName, x => x.Result);

            Assert.Equal(UpdateResult.Error, results["failing"]);
            Assert.Equal(UpdateResult.HttpError, results["missing"]);
            Assert.Equal(UpdateResult.NoNetwork, results["offline"]);
            Assert.Equal(UpdateResult.InstallDependeceFailed, results["dependent"]);
            Assert.Empty(File.ReadAllText(log));
        }

        [Theory]
        [InlineData("1.1.0", UpdateResult.Success)]
        [InlineData("1.3.0", UpdateResult.InstallDependeceFailed)]
        public void Consumer_FetchesAPrerequisiteOnlyWhenTheUpdatedVersionIsLower(string required, UpdateResult result)
        {
            using var server = new PackageServer();
            var id = IxmeNixTestData.NewProfileId();
            var code = IxmeNixTestData.NewProductCode();
            var database = NewDatabase(new InMemoryRegistry());
            var updated = IxmeNixTestData.Detail(id, code, "1.2.0");
            database.WriteTaskDetail(updated);
            database.MarkFinished(new UpdateTask(updated));
            var task = server.NewTask("main", PackagePriority.Optional, "exit 0");
            // its package is missing: fetching it fails
            task.Prerequisites.Enqueue(new UpdateTask("prerequisite", code, "", server.Url + "none.zip", null, required, PackagePriority.Optional));
            try
            {
                Assert.Equal(result, RunConsumer(new[] { task }).Single().Result);
            }
            finally
            {
                IxmeNixTestData.DeleteFromDatabase(id);
            }
        }

        private static Dependence Edge(int target, int prerequisite) => new Dependence { Target_Profile = target, Relation_Operator = ">=", Prerequisite_Profile = prerequisite };

        private static UpdateDatabase NewDatabase(InMemoryRegistry registry)
        {
            var repository = new UpdateRepository(new EFGenericRepository<ProfileDetail>(new IxmeNixDbContext()), RepositoryParameter.RepositoryForUpdated);
            return new UpdateDatabase(new RegistrySatatusReader(registry), new RegistryStatusWriter(registry), repository);
        }

        private static List<(UpdateTask Task, UpdateResult Result)> RunConsumer(IList<UpdateTask> tasks, ICloseCommandGenerator closer = null)
        {
            var logger = LogManager.GetCurrentClassLogger();
            var context = new UpdateTaskContext(logger, new UpdateExecutorFactory()) { PreprocessCloserForTest = closer };
            var consumer = new TaskConsumer(context, RepositoryParameter.RepositoryForUpdated, logger);
            var results = new List<(UpdateTask, UpdateResult)>();
            using var allDone = new CountdownEvent(tasks.Count);
            consumer.UpdateDone += (task, result) =>
            {
                results.Add((task, result));
                allDone.Signal();
            };
            try
            {
                consumer.Enqueue(new Queue<UpdateTask>(tasks));
                consumer.ConsumeTask();
                Assert.True(allDone.Wait(TimeSpan.FromSeconds(60)));
            }
            finally
            {
                consumer.Dispose();
                foreach (var code in tasks.SelectMany(x => x.Prerequisites.Append(x)).Select(x => x.ProductCode).Where(x => Directory.Exists(Path.Combine(SystemToolParameter.DataPath, x))))
                {
                    Directory.Delete(Path.Combine(SystemToolParameter.DataPath, code), true);
                }
            }

            return results;
        }

        /// <summary>
        /// The app release server as the engine's IUpdateQuery: the profile details it holds.
        /// </summary>
        private class ServerAnswers : IUpdateQuery
        {
            private readonly Dictionary<int, ProfileDetail> _details;

            public ServerAnswers(Dictionary<int, ProfileDetail> details) => _details = details;

            public ProfileDetail GetProfileDetail(Profile profile) => GetProfileDetail(profile.ID);

            public ProfileDetail GetProfileDetail(int profileId) => _details.TryGetValue(profileId, out var detail) ? detail : null;

            public PolicyResponse GetPolicyResponse(UpdatePolicy updatePolicy) => throw new NotSupportedException();

            public DescriptionCollection GetDescriptions(DescriptionRequest description) => throw new NotSupportedException();

            public ConnectionStatus CheckConnectionStatus() => throw new NotSupportedException();
        }

        /// <summary>
        /// Serves zip packages over HTTP on this machine; their install.bat and uninstall.bat are
        /// shell scripts here.
        /// </summary>
        private sealed class PackageServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly ConcurrentDictionary<string, byte[]> _files = new ConcurrentDictionary<string, byte[]>();

            public PackageServer()
            {
                Url = $"http://127.0.0.1:{FreePort()}/";
                _listener.Prefixes.Add(Url);
                _listener.Start();
                Task.Run(Serve);
            }

            public string Url { get; }

            public static int FreePort()
            {
                var socket = new TcpListener(IPAddress.Loopback, 0);
                socket.Start();
                var port = ((IPEndPoint)socket.LocalEndpoint).Port;
                socket.Stop();
                return port;
            }

            /// <summary>
            /// A null install script leaves the package off the server.
            /// </summary>
            public UpdateTask NewTask(string name, PackagePriority priority, string installScript, string productCode = null)
            {
                if (installScript != null)
                {
                    _files[name + ".zip"] = Zip(installScript);
                }

                return new UpdateTask(name, productCode ?? IxmeNixTestData.NewProductCode(), "", Url + name + ".zip", null, "1.0.0", priority);
            }

            public void Dispose() => _listener.Close();

            private static byte[] Zip(string installScript)
            {
                using var stream = new MemoryStream();
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    foreach (var (name, script) in new[] { ("install.bat", installScript), ("uninstall.bat", "exit 0") })
                    {
                        var entry = zip.CreateEntry(name);
                        // a regular file, rwxr-xr-x
                        entry.ExternalAttributes = unchecked((int)0x81ED0000);
                        using var writer = new StreamWriter(entry.Open());
                        writer.Write("#!/bin/sh\n" + script + "\n");
                    }
                }

                return stream.ToArray();
            }

            private async Task Serve()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await _listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    if (_files.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out var bytes))
                    {
                        await context.Response.OutputStream.WriteAsync(bytes);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                    context.Response.Close();
                }
            }
        }
    }
}
