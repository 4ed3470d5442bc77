/*
 * Entity Framework Core context that keeps profiles, per-product update records and hotfix flags
 * in one SQLite file under the machine-wide application data folder. Every context opens the same
 * file, with the path fixed in the constructor and passed to SQLite in OnConfiguring. A profile's
 * collection members are saved as JSON text columns through a converter that also gives change
 * tracking a way to compare and copy them.
 */
using IxmeNix.DAL.Kernel.Entities;
using IxmeNix.Kernel.WebAPI.V2;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;
using System;
using System.IO;

namespace IxmeNix.DAL
{
    public class IxmeNixDbContext : DbContext
    {
        private string _key = "<KEY_PLACEHOLDER>";

        /// <summary>
        /// Every new context builds the same fixed path, so all instances share one database file,
        /// and the folder exists before OnConfiguring passes the path to SQLite.
        /// </summary>
        public IxmeNixDbContext()
        {
            string commonPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            DbPath = Path.Join(commonPath, "BRIVERIA", "UpdateHub", "updatehub.db");
            // SQLite does not create missing folders.
            Directory.CreateDirectory(Path.GetDirectoryName(DbPath));
        }

        public string DbPath { get; }
        public DbSet<ProfileDetail> Profiles { get; set; }

        public DbSet<Updated> UpdatedTasks { get; set; }

        public DbSet<Hotfix> Hotfixes { get; set; }
        
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
            => optionsBuilder.UseSqlite($"Data Source={DbPath};");

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ProfileDetail>(b =>
            {
                // A profile's groups and dependences are kept as JSON text.
                StoreAsJson(b.Property(x => x.For_groups));
                StoreAsJson(b.Property(x => x.Dependances));
                // Through the setter, which also restores ID and Package.
                b.Property(x => x.PackageSafe).UsePropertyAccessMode(PropertyAccessMode.Property);
            });
        }

        /// <summary>
        /// Without a comparer, an in-place edit of the same collection object would not register as
        /// a change; here values compare and hash by their JSON text, and the snapshot is a JSON
        /// round-trip copy, so adding a group to For_groups is detected and saved.
        /// </summary>
        private static void StoreAsJson<T>(PropertyBuilder<T> property) where T : class
        {
            property.HasConversion(
                v => JsonConvert.SerializeObject(v),
                v => JsonConvert.DeserializeObject<T>(v),
                new ValueComparer<T>(
                    (a, b) => JsonConvert.SerializeObject(a) == JsonConvert.SerializeObject(b),
                    v => JsonConvert.SerializeObject(v).GetHashCode(),
                    v => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(v))));
        }
    }
}
