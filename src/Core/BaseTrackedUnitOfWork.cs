/*
 * Wraps a DbContext save in hooks, always in one order: TrackChangedUsers, which does nothing
 * unless overridden, then StoreBeforeSave, the context save, and StoreAfterSave. The synchronous
 * and asynchronous paths keep the same order and return the context's count of written rows.
 */
using Microsoft.EntityFrameworkCore;

namespace Sellerix.DAL.TrackedUnitOfWork.Core
{
    /// <summary>
    /// Saves the context's pending changes, running the hooks around its own save.
    /// </summary>
    public abstract class BaseTrackedUnitOfWork
    {
        private readonly DbContext _context;

        protected BaseTrackedUnitOfWork(DbContext context)
        {
            _context = context;
        }

        protected abstract void StoreBeforeSave();

        protected abstract void StoreAfterSave();

        protected virtual void TrackChangedUsers()
        {
        }

        public int SaveChanges()
        {
            TrackChangedUsers();
            StoreBeforeSave();
            var result = _context.SaveChanges();
            // Runs only when the save did not throw, so an exception skips it and propagates.
            StoreAfterSave();

            return result;
        }

        public async Task<int> SaveChangesAsync(CancellationToken cancellationToken)
        {
            TrackChangedUsers();
            StoreBeforeSave();
            var result = await _context.SaveChangesAsync(cancellationToken);
            StoreAfterSave();

            return result;
        }
    }
}
