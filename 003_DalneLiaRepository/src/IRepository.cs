/*
 * Declares the repository operations a store must offer for one entity type: existence checks,
 * eager loading, reading, creating, deleting, replacing and updating, whole or by chosen
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace DalneLia.Repository
{
    public interface IRepository<T>
    {
        bool Exists(T entity);
        IQueryable<T> Include(Expression<Func<T, object>> predicate);
        IQueryable<T> Include(params Expression<Func<T, object>>[] properties);
        IQueryable<T> Read();
        T Read(Expression<Func<T, bool>> predicate);
        void Create(T entity);
        void Create(IEnumerable<T> entities);
        void Delete(T entity);
        void SaveChanges();
        void Replace(T entity);
        void Update(T entity);
        void Update(IEnumerable<T> entities);
        /// <summary>
        /// The listed properties are the only ones meant to be written.
        /// </summary>
        void Update(T entity, params Expression<Func<T, object>>[] updateProperties);
    }
}
