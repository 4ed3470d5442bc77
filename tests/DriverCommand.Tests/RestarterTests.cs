using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DriverCommand.Core.Kernel.Parameter;
using Xunit;

namespace DriverCommand.Tests
{
    public class RestarterTests
    {
        [Fact]
        public void Restarter_WithTheLockFile_WaitsUntilItIsGone_ThenStartsTheApp()
        {
            // Off Windows the app path ("C:\Program Files/...") is relative, so it resolves in the
            // restarter's working folder; a shell script there records that it was started.
            var workDir = Directory.CreateTempSubdirectory().FullName;
            var appPath = Path.Combine(workDir, PathParameter.AppAssemblyFullPath);
            var marker = Path.Combine(workDir, "started");
            Directory.CreateDirectory(Path.GetDirectoryName(appPath));
            File.WriteAllText(appPath, $"#!/bin/sh\ntouch '{marker}'\n");
            File.SetUnixFileMode(appPath, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);

            var lockPath = PathParameter.SelfUpdateLockFullPath;
            Directory.CreateDirectory(Path.GetDirectoryName(lockPath));
            File.WriteAllText(lockPath, "");
            var restarter = Path.Combine(AppContext.BaseDirectory, Path.ChangeExtension(PathParameter.SelfUpdateCheckerName, "dll"));
            using var process = Process.Start(new ProcessStartInfo("dotnet", $"exec \"{restarter}\"") { WorkingDirectory = workDir });
            try
            {
                Thread.Sleep(4000);
                Assert.False(process.HasExited);
                Assert.False(File.Exists(marker));

                File.Delete(lockPath);

                Assert.True(process.WaitForExit(15000));
                Assert.True(SpinWait.SpinUntil(() => File.Exists(marker), 5000));
            }
            finally
            {
                File.Delete(lockPath);
                if (!process.HasExited)
                {
                    process.Kill();
                }
                Directory.Delete(workDir, true);
            }
        }
    }
}
