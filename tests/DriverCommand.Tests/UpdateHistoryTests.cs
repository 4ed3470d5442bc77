using System;
using System.IO;
using System.Linq;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Notification;
using DriverCommand.Core.Models.Repository;
using DriverCommand.Core.Models.Update;
using DriverCommand.Core.Models.Utilities;
using DriverCommand.Core.ViewModels;
using Microsoft.Data.Sqlite;
using NLog;
using Xunit;

namespace DriverCommand.Tests
{
    public class UpdateHistoryTests
    {
        [Fact]
        public void FinishedUpdate_IsListedUnderItsDay_AndRowsOlderThanAYearAreRemoved()
        {
            var repository = new RepositoryParameter();
            var dbPath = repository.DbContext.DbPath;
            try
            {
                // a driver finishes updating as the app records it
                var driver = NewDriver(repository, 31);
                driver.State = UpdateState.Idle;
                driver.State = UpdateState.Finished;

                // a record from two years ago, in the driver table and in the history
                var old = new UpdatableDriver(Drivers.Response(32, DriverCategory.Camera)) { State = UpdateState.Finished };
                old.AcceptedTime = old.ProccessTime = old.UpdatedTime = DateTime.Now.AddYears(-2).ToString("yyyy-MM-dd HH:mm:ss");
                repository.GetUpdateRepository<UpdatableDriver>().Create(old);
                repository.GetRepositoryForUpdatableHistory().Create(new UpdatableHistory(old));

                var history = new UpdatableHistoryViewModel(LogManager.CreateNullLogger(), new SyncDispatcher(), repository);
                history.InitializeHistoryList();

                Assert.True(history.IsValidDatabase);
                var today = history.HistoryList.UpdateHistories.First();
                Assert.Equal(DateTime.Now.ToString("yyyy/MM/dd"), today.UpdateTime);
                Assert.Equal(31, Assert.Single(today.UpdatedTargets).ID);
                Assert.Null(repository.GetRepositoryForUpdatableHistory().Read(x => x.ID == 32));
                Assert.Null(repository.GetUpdateRepository<UpdatableDriver>().Read(x => x.ID == 32));
                Assert.NotNull(repository.GetUpdateRepository<UpdatableDriver>().Read(x => x.ID == 31 && x.UpdatedTime != null));
            }
            finally
            {
                SqliteConnection.ClearAllPools();
                File.Delete(dbPath);
            }
        }

        [Fact]
        public void FailedUpdate_IsStoredAsFailed()
        {
            var repository = new RepositoryParameter();
            var dbPath = repository.DbContext.DbPath;
            try
            {
                // a stored driver starts updating, then the update fails
                var driver = NewDriver(repository, 33);
                driver.State = UpdateState.Idle;
                driver.State = UpdateState.Updating;
                driver.SetUpdateFailed(UpdateErrorCode.UnableToConnectToTheInternet);

                var stored = repository.GetUpdateRepository<UpdatableDriver>().Read(x => x.ID == 33);
                Assert.Equal(UpdateState.Failed, stored.State);
                Assert.Equal(UpdateErrorCode.UnableToConnectToTheInternet, stored.ErrorCode);
            }
            finally
            {
                SqliteConnection.ClearAllPools();
                File.Delete(dbPath);
            }
        }

        private static UpdatableDriverViewModel NewDriver(RepositoryParameter repository, int id)
        {
            return new UpdatableDriverViewModel(Fake.Of<ITaskConsumer>(), new SyncDispatcher(),
                new UpdatableDriver(Drivers.Response(id, DriverCategory.Audio)), DeviceCTA.Update, repository,
                LogManager.CreateNullLogger(), Fake.Of<IToastManager>(), Fake.Of<IToastNotificationFactory>(),
                Fake.Of<IToastTitleAndContent>(), Fake.Of<IConnection>());
        }
    }
}
