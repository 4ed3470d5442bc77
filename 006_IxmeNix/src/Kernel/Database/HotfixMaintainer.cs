/*
 * Keeps the set of applied hotfix IDs in a Hotfix repository. GetHotfixedList returns the ID of
 * every stored record. RecordHotfixedId adds a record marked Done only when the repository does
 * not already report it as existing.
 */
using DalneLia.Repository;
using IxmeNix.DAL.Kernel.Entities;
using NLog;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;

namespace IxmeNix.Kernel.Database
{
    public class HotfixMaintainer : IHotfixMaintainer
    {
        private readonly IRepository<Hotfix> _repo;
        private readonly ILogger _logger;

        public HotfixMaintainer(IRepository<Hotfix> repository, ILogger logger)
        {
            _repo = repository;
            _logger = logger;
        }

        public List<int> GetHotfixedList()
        {
            var hotfixes = _repo.Read();
            // A null result from Read yields an empty list, so callers can iterate without a null
            // check.
            return hotfixes is null
                ? new List<int>()
                : hotfixes.Select(x => x.ID).ToList();
        }

        public void RecordHotfixedId(int newHotfixedId)
        {
            try
            {
                var newHotfix = new Hotfix
                {
                    ID = newHotfixedId,
                    Done = true
                };

                if (!_repo.Exists(newHotfix))
                    _repo.Create(newHotfix);
            }
            catch (DbEntityValidationException e)
            {
                // Validation failures are only logged as warnings, and the caller carries on
                // without an exception.
                _logger.Warn(e);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                // Any other failure is logged and then rethrown with its original stack trace.
                throw;
            }
        }
    }
}
