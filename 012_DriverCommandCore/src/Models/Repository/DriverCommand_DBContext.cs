/*
 * Defines two Entity Framework Core contexts backed by SQLite files named drivercommand.db. One
 * sits under the machine-wide common application data folder and holds update targets, history,
 * feedback, supported drivers and key rows. The other sits under the current user's local
 * application data folder and holds cached driver and profile details. Each constructor builds the
 * path, creates the folder and reads a private key from a named RSAKeyContainer. OnModelCreating
 * sets composite keys and stores list and dictionary properties as JSON text through
 * HasJsonConversion.
 */
using DalneLia.Security.Cryptography;
using DriverCommand.Core.Models;
using DriverCommand.Core.Models.Update;
using IxmeNix.Kernel.WebAPI.V2;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;
using NLog;
using System;
using System.IO;
using System.Linq.Expressions;

namespace DriverCommand.Core.Models.Repository
{
    public class DriverCommandDBContext:DbContext
    {
        private string _rsaKeyForAES;
        private readonly string _containerName = "DriverCommandContainer";        

        public DriverCommandDBContext()
        {            
            var spath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // Fixed path; the folder is created here because SQLite does not create it.
            DbPath = Path.Join(spath, "BRIVERIA", "DriverCommand", "drivercommand.db");
            Directory.CreateDirectory(Path.GetDirectoryName(DbPath));
            // The key is read from the container once per context instance and kept in
            // _rsaKeyForAES.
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
        /// Flattened history rows of every target kind, in their own table.
        /// </summary>
        public DbSet<UpdatableHistory> UpdatableHistory { get; set; }

        /// <summary>
        /// The connection string is built from DbPath, which the constructor has already set, so no
        /// options need to be passed in.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
           => optionsBuilder.UseSqlite($"Data Source={DbPath};");

        /// <summary>
        /// The targets' two [Key] attributes form a composite key, which needs HasKey; list
        /// properties are stored as JSON text.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The order of properties in the anonymous type sets the key order, AcceptedTime
            // first, then ID. The same ID can therefore appear once per accepted time.
            modelBuilder.Entity<UpdatableDriver>().HasKey(x => new { x.AcceptedTime, x.ID });
            modelBuilder.Entity<UpdatableWindowsKB>().HasKey(x => new { x.AcceptedTime, x.ID });
            modelBuilder.Entity<UpdatableHistory>().HasKey(x => new { x.AcceptedTime, x.ID });
            modelBuilder.Entity<SupportedDriver>(b =>
            {
                b.Property(x => x.Hw_id).HasJsonConversion();
                b.Property(x => x.Inf).HasJsonConversion();
            });
        }

        /// <summary>
        /// Convert.ToDateTime returns an unspecified kind, which ToUniversalTime treats as local
        /// time. The result is formatted as "yyyy-MM-dd HH:mm:ss" with no offset. Text that cannot
        /// be parsed is logged and rethrown wrapped in a new Exception.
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
                _logger.Error($"[DB] Invalid Date format. Inserted time is : {time}");
                throw new Exception($"[DB] Invalid Date format. Inserted time is : {time}", ex);
            }
        }

        /// <summary>
        /// Inverse of ToUtcTime: the parsed value has an unspecified kind, which ToLocalTime treats
        /// as UTC, so the stored text is read as UTC and formatted in local time with the same
        /// pattern. Failures are logged with the raw input and rethrown.
        /// </summary>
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

    public class DriverCommandDBContextByUser : DbContext
    {
        private string _containerName;
        private string _rsaKeyForAES;

        /// <summary>
        /// Container and file are both tied to Environment.UserName. keyVersion 0 selects the plain
        /// per-user container name, and any other value selects a second name with an added suffix,
        /// so each key version reads a different container. The container is opened with the
        /// machine key store flag.
        /// </summary>
        public DriverCommandDBContextByUser(int keyVersion)
        {            
            _containerName = keyVersion == 0 ? "DriverCommandContainer_" + Environment.UserName : $"DriverCommandContainer_{Environment.UserName}_k15drs4"; 
            var spath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            DbPath = Path.Join(spath, "BRIVERIA", "DriverCommand", "drivercommand.db");
            Directory.CreateDirectory(Path.GetDirectoryName(DbPath));
            var t = new RSAKeyContainer(_containerName,System.Security.Cryptography.CspProviderFlags.UseMachineKeyStore);
            _rsaKeyForAES = t.PrivateKey;
        }

        public string DbPath { get; }

        public DbSet<DriverDetailResponse> DriverDetailResponse { get; set; }
        public DbSet<ProfileDetail> AppDetailResponse { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
           => optionsBuilder.UseSqlite($"Data Source={DbPath};");

        /// <summary>
        /// List and dictionary properties are stored as JSON text, as the model snapshot shows.
        /// PackageSafe is loaded through its setter, which restores Package from the column; so is
        /// Link, whose setter parses the name, version and SHA-256 of a cached driver.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<DriverDetailResponse>(b =>
            {
                b.Property(x => x.Hw_id).HasJsonConversion();
                b.Property(x => x.Inf).HasJsonConversion();
                b.Property(x => x.Link).UsePropertyAccessMode(PropertyAccessMode.Property);
            });
            modelBuilder.Entity<ProfileDetail>(b =>
            {
                b.Property(x => x.Dependances).HasJsonConversion();
                b.Property(x => x.For_groups).HasJsonConversion();
                b.Property(x => x.PackageSafe).UsePropertyAccessMode(PropertyAccessMode.Property);
            });
        }

        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
    }

    internal static class JsonConversionExtensions
    {
        /// <summary>
        /// Stores the value as JSON text; changes are detected by comparing the JSON, so edits
        /// inside a list or dictionary are saved too.
        /// </summary>
        public static PropertyBuilder<T> HasJsonConversion<T>(this PropertyBuilder<T> property)
        {
            // Both sides are serialized and the texts compared, so two separate lists with equal
            // contents count as equal.
            Expression<Func<T, T, bool>> equals = (a, b) => JsonConvert.SerializeObject(a) == JsonConvert.SerializeObject(b);
            // The hash comes from the same JSON text, keeping it consistent with the equality
            // above.
            Expression<Func<T, int>> hash = v => JsonConvert.SerializeObject(v).GetHashCode();
            // The snapshot is a deep copy made by a JSON round trip, so later in-place edits to
            // the live value make it differ from the snapshot.
            Expression<Func<T, T>> snapshot = v => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(v));
            return property.HasConversion(
                v => JsonConvert.SerializeObject(v),
                v => JsonConvert.DeserializeObject<T>(v),
                new ValueComparer<T>(equals, hash, snapshot));
        }
    }
}
