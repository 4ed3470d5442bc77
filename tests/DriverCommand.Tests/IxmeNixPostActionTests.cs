using System.Collections.Generic;
using DalneLia.Environment;
using DalneLia.Repository;
using IxmeNix.DAL;
using IxmeNix.Implementation;
using IxmeNix.Kernel;
using IxmeNix.Kernel.Database;
using IxmeNix.Kernel.Interpreter;
using IxmeNix.Kernel.Notification;
using IxmeNix.Kernel.WebAPI.V2;
using IxmeNix.Parameter;
using Microsoft.QueryStringDotNET;
using Microsoft.Toolkit.Uwp.Notifications;
using Stubs.Windows.Registry;
using Windows.UI.Notifications;
using Xunit;

namespace DriverCommand.Tests
{
    public class IxmeNixPostActionTests
    {
        [Theory]
        [InlineData("o r", "Reboot")]
        [InlineData("O S", "ShutDown")]
        public void FinishedTask_CommandGivesAToast_WhoseAcceptanceRunsTheAction_AndAFailedBatchGivesNone(string command, string action)
        {
            var id = IxmeNixTestData.NewProfileId();
            var detail = IxmeNixTestData.Detail(id, IxmeNixTestData.NewProductCode() + " " + command, "1.0.0");
            var registry = new InMemoryRegistry();
            var database = new UpdateDatabase(new RegistrySatatusReader(registry), new RegistryStatusWriter(registry),
                new UpdateRepository(new EFGenericRepository<ProfileDetail>(new IxmeNixDbContext()), RepositoryParameter.RepositoryForUpdated));
            database.WriteTaskDetail(detail);
            var toasts = new PostActionToasts();
            var system = new RecordingSystem();
            try
            {
                var generator = new UpdatePostActionGenerator(database, new ShownToasts(), toasts);
                generator.Generate(new List<UpdateTask> { new UpdateTask(detail) }, UpdateResult.UpdateFailed);
                Assert.Empty(toasts.Generated);

                generator.Generate(new UpdateTask(detail));

                var (title, interpreterKey, actionContext) = Assert.Single(toasts.Generated);
                Assert.Equal(detail.Model, title);
                // the user accepts the toast
                var reply = QueryString.Parse($"UserReply=Accept&SoftwareName={title}&ActionInterpreter={interpreterKey}&ActionContext={actionContext}");
                new ConsumerPostActionReceiver(new InterpreterFactory(system), toasts).OnActivated(reply, null, "");

                Assert.Equal(new[] { action }, system.Actions);
            }
            finally
            {
                IxmeNixTestData.DeleteFromDatabase(id);
            }
        }

        /// <summary>
        /// The toast content for a post action: software name, interpreter key, action context.
        /// </summary>
        private class PostActionToasts : ToastContentFactoryBase
        {
            public List<(string, string, string)> Generated { get; } = new List<(string, string, string)>();

            public override ToastContentBase GenerateContent(params object[] args)
            {
                Generated.Add(((string)args[0], (string)args[1], (string)args[2]));
                return new ToastContentBase();
            }
        }

        /// <summary>
        /// Windows' toast notifier.
        /// </summary>
        private class ShownToasts : IToastNotifier
        {
            public void AddToSchedule(ToastContentBase toastContent, System.DateTime dateTime, string tag = "", string group = "") { }
            public void Show(ToastContentBase toastContent, NotificationData data = null) { }
            public void Update(NotificationData data, string tag) { }
            public void Register(string aumiid) { }
            public void RemoveFromSchedule(string tag) { }
            public void RemoveFromActionCenter(string tag) { }
        }

        private class RecordingSystem : IOperationSystem
        {
            public List<string> Actions { get; } = new List<string>();
            public void Reboot() => Actions.Add("Reboot");
            public void ShutDown() => Actions.Add("ShutDown");
        }
    }
}
