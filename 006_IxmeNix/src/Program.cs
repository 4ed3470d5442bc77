using System;
using System.Collections.Generic;
using System.Threading;
using DalneLia.Environment;
using DalneLia.Logging;
using DalneLia.Registry;
using DalneLia.Repository;
using DalneLia.Timers;
using DriverCommand.Core.Kernel.Update;
using DriverCommand.Core.Models.ServerCommunication;
using IxmeNix.DAL;
using IxmeNix.Implementation;
using IxmeNix.Kernel;
using IxmeNix.Kernel.Database;
using IxmeNix.Kernel.Interpreter;
using IxmeNix.Kernel.Notification;
using IxmeNix.Kernel.Registry;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Parameter;
using NLog;
using Stubs.Windows.Notification;
using Stubs.Windows.Registry;

namespace IxmeNix
{
    /// <summary>
    /// The update engine's start: the run mode is the first argument (AutoUpdate when there is none;
    /// Windows adds -ToastActivated when a toast of the program is clicked).
    /// </summary>
    public static class Program
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// On Windows the machine's registry and toasts; elsewhere the stand-ins from stubs/.
        /// </summary>
        public static void Main(string[] args)
        {
            CCEtwLoggingHelper.SetupLoggingConfiguration(AppParameter.AssemblyName, "");
            var onWindows = OperatingSystem.IsWindows();
            IRegistry registry = onWindows ? new LocalMachineRegistry() : new InMemoryRegistry();
            IToastNotifier notifier = onWindows ? UwpToastNotifier.Instance : new InMemoryToastNotifier();

            if (Start(args, registry, notifier, new ProcessEnvironment(), new TimerScheduler(TimeSpan.FromSeconds(10))))
            {
                // The terminator ends the process.
                Thread.Sleep(Timeout.Infinite);
            }
        }

        /// <summary>
        /// Help prints the modes and returns false. Otherwise the engine is composed and started, and
        /// true returned: the terminator calls environment.Exit once the tasks are done, or after
        /// some alarms of the scheduler with none to do. The release server is the one of the
        /// update mode (QueryUrlFactory, which also reads the server host setting).
        /// </summary>
        public static bool Start(string[] args, IRegistry registry, IToastNotifier notifier, IEnvironment environment, IScheduler scheduler)
        {
            var mode = ReadMode(args);
            if (mode == ExecuteMode.Help)
            {
                PrintHelp();
                return false;
            }

            _logger.Info($"Start in {mode} mode.");
            SystemToolParameter.Registy = registry;
            IxmeNixRegistry.RepairRegistryPath(registry);
            var query = new AppServerQueryService(QueryUrlFactory.GetQuerier(new RegistryPolicyDataSelector(registry).GetUpdateMode()));
            var repository = new UpdateRepository(new EFGenericRepository<ProfileDetail>(new IxmeNixDbContext()), RepositoryParameter.RepositoryForUpdated);
            var database = new UpdateDatabase(new RegistrySatatusReader(registry), new RegistryStatusWriter(registry), repository);

            // Toasts offer profiles and post actions; their buttons reach the receivers.
            notifier.Register(AppParameter.AssemblyName);
            var updateToasts = new UpdateToastContentFactory();
            var postActionToasts = new PostActionToastContentFactory();
            var updateReceiver = new UpdateActionReceiver { ContentFactory = updateToasts, ToastNotifier = notifier };
            updateReceiver.Initialize();
            var postActionReceiver = new ConsumerPostActionReceiver(new InterpreterFactory(new WindowsOperator()), postActionToasts) { ToastNotifier = notifier };
            postActionReceiver.Initialize();

            var producer = new TaskProducer(
                new QueryPolicyContext(new RegistryPolicyDataSelector(registry)),
                new UpdatableProfileGenerator(query, new ProfileSelector(new PreferCriticalProfileSelector()), database),
                new ToastGenerator(notifier, updateToasts),
                new AcceptedProfileGenerator(updateReceiver, database),
                new TaskGenerator(query, database),
                registry);
            var consumerLogger = LogManager.GetLogger(typeof(TaskConsumer).FullName);
            var consumer = new TaskConsumer(new UpdateTaskContext(consumerLogger, new UpdateExecutorFactory()), RepositoryParameter.RepositoryForUpdated, consumerLogger);
            var postActions = new UpdatePostActionGenerator(database, notifier, postActionToasts);
            var terminator = new SoftwareTerminator(consumer, environment, scheduler);

            producer.TaskCreated += task => Consume(consumer, new List<UpdateTask> { task });
            producer.ProductionFailed += ex => _logger.Warn(ex, "A task could not be produced.");
            consumer.UpdateError += database.MarkError;
            consumer.UpdateDone += (task, result) => postActions.Generate(task, result);

            // What an earlier run left unfinished: tasks, accepted profiles, fetched details.
            var reader = new UpdatingTaskReader(registry, database, repository, LogManager.GetLogger(typeof(UpdatingTaskReader).FullName));
            reader.ReadUpdatingTask();
            var generated = reader.GetGeneratedUpdateTask();
            if (generated.Count > 0)
            {
                Consume(consumer, generated);
            }
            producer.DealWithUnfinishedAcceptedProfile(reader.GetProfileTask());
            producer.DealWithUnfinishProfileDetail(reader.GetProfileDetailTask());

            // A toast activation only answers the toast; the receivers take it from here.
            if (mode != ExecuteMode.ToastActivated)
            {
                producer.CreateTask(mode);
            }

            terminator.StartCheckTerminationCondition();
            return true;
        }

        private static ExecuteMode ReadMode(string[] args)
        {
            if (args.Length == 0)
            {
                return ExecuteMode.AutoUpdate;
            }

            return Enum.TryParse(args[0].TrimStart('-', '/'), true, out ExecuteMode mode) && Enum.IsDefined(mode) ? mode : ExecuteMode.Help;
        }

        private static void PrintHelp()
        {
            Console.WriteLine($"Usage: IxmeNix [{string.Join(" | ", Enum.GetNames<ExecuteMode>())}]");
            Console.WriteLine("  AutoUpdate      check for updates when due: offer them in toasts, install critical hotfixes (the default)");
            Console.WriteLine("  ManualUpdate    check for updates when due; in silent mode install them");
            Console.WriteLine("  ToastActivated  answer a clicked toast (Windows starts the program so)");
            Console.WriteLine("  Help            show this help and exit");
            Console.WriteLine($"The app release server is the one of the update mode; {QueryUrlFactory.ServerHostVariable} (e.g. http://127.0.0.1:5080) moves it to another machine.");
        }

        private static void Consume(TaskConsumer consumer, List<UpdateTask> tasks)
        {
            consumer.Enqueue(new Queue<UpdateTask>(tasks));
            if (!consumer.IsAlive)
            {
                consumer.ConsumeTask();
            }
        }
    }
}
