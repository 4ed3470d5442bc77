/*
 * Provides a generic Entity Framework Core repository that prepares the database when constructed
 * and reads and writes one entity type through a shared DbContext. Most write methods call
 * SaveChanges at once, so each call commits on its own. Create and Update first ask Exists whether
 * an equal entity is already stored. Update either marks the entity modified or falls back to
 * Create. Read and Include return queries that have not yet run.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Query;

namespace DalneLia.Repository
{
    public class EFGenericRepository<TEntity> : IRepository<TEntity>
        where TEntity : class
    {
        /// <summary>
        /// Runs on every construction: with useMigration the pending migrations are applied,
        /// otherwise the schema is created only if the database is missing.
        /// </summary>
        public EFGenericRepository(DbContext dbContext, bool useMigration = true)
        {
            Context = dbContext;
            if (useMigration)
                Context.Database.Migrate();
            else
                Context.Database.EnsureCreated();
        }

        DbContext Context { get; set; }

        /// <summary>
        /// イニシャライザを使用せず、マネージクラスでインクルードを構成
        /// </summary>
        /// <param name="predicate">定義クラス</param>
        public IQueryable<TEntity> Include(Expression<Func<TEntity, object>> predicate)
        {
            return Context.Set<TEntity>().Include(predicate).AsQueryable();
        }

        /// <summary>
        /// イニシャライザを使用せず、マネージクラスでインクルードを構成
        /// </summary>
        /// <param name="properties">定義クラス配列</param>
        public IQueryable<TEntity> Include(params Expression<Func<TEntity, object>>[] properties)
        {
            // Each Include chains onto the previous one, so three expressions load three
            // navigation paths in one query; null throws before anything is built.
            IIncludableQueryable<TEntity, object> queryable = null;
            if (properties != null)
            {
                queryable = Context.Set<TEntity>().Include(properties[0]);
                for (var i = 1; i <= properties.Length - 1; i++) queryable = queryable.Include(properties[i]);
            }
            else
            {
                throw new ArgumentNullException("Properties can not be null");
            }

            return queryable.AsQueryable();
        }

        public void Create(TEntity entity)
        {
            // Adding an entity that is already stored throws, so duplicates never reach Add.
            if (Exists(entity))
                throw new InvalidOperationException("Entity has already created in repository.");
            Context.Set<TEntity>()
                .Add(entity);
            SaveChanges();
        }

        public void Create(IEnumerable<TEntity> entities)
        {
            // Each entity is saved as it is added, so if one is a duplicate the ones before it
            // stay saved.
            foreach (var entry in entities)
                Create(entry);
        }

        public TEntity Read(Expression<Func<TEntity, bool>> predicate)
        {
            // Returns the first match, or null when nothing matches.
            return Context.Set<TEntity>()
                .Where(predicate)
                .FirstOrDefault();
        }
        
        public IQueryable<TEntity> Read()
        {
            return Context.Set<TEntity>().AsQueryable();
        }

        public bool Exists(TEntity entity)
        {
            return Context.Set<TEntity>()
                .AsQueryable()
                .Any(x => x.Equals(entity));
        }

        public void Replace(TEntity newer)
        {
            // Copies the values of newer onto the stored entity that is tracked, so only that
            // instance is saved.
            var older = Read(x => x.Equals(newer));
            Context.Entry(older)
                .CurrentValues
                .SetValues(newer);
            SaveChanges();
        }

        /// <summary>
        /// <see cref="Exists"/>
        /// </summary>
        public void Update(TEntity entity)
        {
            // A new entity goes through Create, which saves it already; the later SaveChanges then
            // has nothing left to write for it.
            if (Exists(entity))
            {
                Context.Entry(entity)
                    .State = EntityState.Modified;
            }
            else
            {
                Create(entity);
            }

            SaveChanges();
        }

        public void Update(IEnumerable<TEntity> entities)
        {
            foreach (var entry in entities)
                Update(entry);
        }

        public void Update(TEntity entity, params Expression<Func<TEntity, object>>[] updateProperties)
        {
            // Marking the whole entity Unchanged first means only the listed properties are
            // written; with no list the save writes nothing for it.
            Context.Entry(entity)
                .State = EntityState.Unchanged;
            if (updateProperties != null)
                foreach (var updateProperty in updateProperties)
                    Context.Entry(entity)
                        .Property(updateProperty)
                        .IsModified = true;
            SaveChanges();
        }

        public void Delete(TEntity entity)
        {
            Context.Entry(entity).State = EntityState.Deleted;
            SaveChanges();
        }

        public void SaveChanges()
        {
            try
            {
                Context.SaveChanges();
            }
            catch (DbEntityValidationException ex)
            {
                // For two errors "A" and "B" the message ends "The validation errors are: A; B",
                // and the original error collection is kept.
                var allMessages = ex.EntityValidationErrors
                    .SelectMany(x => x.ValidationErrors)
                    .Select(x => x.ErrorMessage);
                var joinedMessage = string.Join("; ", allMessages);
                throw new DbEntityValidationException(
                    $"{ex.Message} The validation errors are: {joinedMessage}", ex.EntityValidationErrors);
            }
        }
    }
}
