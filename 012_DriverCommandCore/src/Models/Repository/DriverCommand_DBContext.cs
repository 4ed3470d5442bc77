using DalneLia.Security.Cryptography;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Update;
using Microsoft.EntityFrameworkCore;
using NLog;
using System;
using System.IO;

namespace DriverCommand.Core.Models.Repository
{
    /// <summary>
    /// Per-machine database under ProgramData, shared by all users of the machine.
    /// </summary>
    public class DriverCommandDBContext:DbContext
    {
        private string _rsaKeyForAES;
        private readonly string _containerName = "DriverCommandContainer";        

        public DriverCommandDBContext()
        {            
            var spath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // Fixed path; the folder must exist before SQLite opens the file.
            DbPath = Path.Join(spath, "BRIVERIA", "DriverCommand", "drivercommand.db");
            var t = new RSAKeyContainer(_containerName);
            _rsaKeyForAES = t.PrivateKey;
        }

        public string DbPath { get; }

        public DbSet<UpdatableDriver> UpdatableDriver { get; set; }
        public DbSet<UpdatableWindowsKB> UpdatableWindowsKBs { get; set; }
        public DbSet<UserFeedback> UserFeedbacks { get; set; }
        public DbSet<SupportedDriver> SupportedDriver { get; set; }
        public DbSet<RSAKeyDetail> RSAKeyDetail { get; set; }
        /// <summary>
        /// Typed as UpdatableDriver, not UpdatableHistory, so both sets map the same entity.
        /// </summary>
        public DbSet<UpdatableDriver> UpdatableHistory { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
           => optionsBuilder.UseSqlite($"Data Source={DbPath};");

        /// <summary>
        /// Parses with the current culture and writes UTC as "yyyy-MM-dd HH:mm:ss"; a parse failure
        /// is logged and rethrown.
        /// </summary>
        private static string ToUtcTime(string localTime)
        {
            var time = new DateTime();
            try
            {
                time = Convert.ToDateTime(localTime).ToUniversalTime();
                return time.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch (Exception ex)
            {
                // Logs the default DateTime, not the input text, because time is still unset when
                // parsing fails.
                _logger.Error($"[DB] Invalid Date format. Inserted time is : {time}");
                throw new Exception($"[DB] Invalid Date format. Inserted time is : {time}", ex);
            }
        }

        private static string ToLocalTime(string utcTime)
        {
            try
            {
                var time = Convert.ToDateTime(utcTime).ToLocalTime();
                return time.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch (Exception ex)
            {
                _logger.Error("[DB] Invalid Date format. Inserted time is : " + utcTime);
                throw new Exception("[DB] Invalid Date format. Inserted time is : " + utcTime, ex);
            }
        }

        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
    }

    /// <summary>
    /// Per-user database under LocalAppData; same file name as the machine database, but a
    /// different folder.
    /// </summary>
    public class DriverCommandDBContextByUser : DbContext
    {
        private string _containerName;
        private string _rsaKeyForAES;

        public DriverCommandDBContextByUser(int keyVersion)
        {            
            // Key version 0 selects the plain per-user container name; any other value selects the
            // suffixed name.
            _containerName = keyVersion == 0 ? "DriverCommandContainer_" + Environment.UserName : $"DriverCommandContainer_{Environment.UserName}_k15drs4"; 
            var spath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            DbPath = Path.Join(spath, "BRIVERIA", "DriverCommand", "drivercommand.db");
            // The per-user container is opened from the machine key store.
            var t = new RSAKeyContainer(_containerName,System.Security.Cryptography.CspProviderFlags.UseMachineKeyStore);
            _rsaKeyForAES = t.PrivateKey;
        }

        public string DbPath { get; }

        public DbSet<DriverDetailResponse> DriverDetailResponse { get; set; }
        public DbSet<ProfileDetail> AppDetailResponse { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
           => optionsBuilder.UseSqlite($"Data Source={DbPath};");

        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
    }
}
