using IxmeNix.DAL.Kernel.Entities;
using IxmeNix.Kernel.WebAPI.V2;
using Microsoft.EntityFrameworkCore;
using System;
using System.IO;

namespace IxmeNix.DAL
{
    /// <summary>
    /// EF Core context over a SQLite file in the shared application-data folder.
    /// </summary>
    public class IxmeNixDbContext : DbContext
    {
        private string _key = "<KEY_PLACEHOLDER>";

        public IxmeNixDbContext()
        {
            string commonPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // Nothing here creates the folders, and SQLite will not create missing directories.
            DbPath = Path.Join(commonPath, "BRIVERIA", "UpdateHub", "updatehub.db");
        }

        public string DbPath { get; }
        /// <summary>
        /// Stored as ProfileDetail, so Package and Release_note go through their ID-prefixed
        /// columns.
        /// </summary>
        public DbSet<ProfileDetail> Profiles { get; set; }

        public DbSet<Updated> UpdatedTasks { get; set; }

        public DbSet<Hotfix> Hotfixes { get; set; }
        
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
            => optionsBuilder.UseSqlite($"Data Source={DbPath};");
    }
}
