/*
 * Extends NpgsqlEFContext so saves return a StorageChangePropertiesDTO as well. The SaveChanges
 * overrides ask the change tracker first, run StoreBeforeSave only when something changed, then
 * delegate to the base save. Save, SaveChanges(out) and SaveAsync wrap those overrides and return
 * the lazily created ChangeProperties.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.DAL.IRepositories;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.DBHelpers;

namespace Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked
{
    public class TrackedNpgsqlEFContext : NpgsqlEFContext, ITrackedBaseDbContext<StorageChangePropertiesDTO>
    {
        public TrackedNpgsqlEFContext()
        {
        }

        public TrackedNpgsqlEFContext(string nameOrConnectionString) : base(nameOrConnectionString)
        {
        }
        
        private bool HasChanges()
        {
            return ChangeTracker.HasChanges();
        }

        private StorageChangePropertiesDTO _changeProperties;

        /// <summary>
        /// Created on first read and then reused, so every save on this context returns the same
        /// object, not a fresh one per save.
        /// </summary>
        public StorageChangePropertiesDTO ChangeProperties =>
            _changeProperties ?? (_changeProperties = new StorageChangePropertiesDTO());

        public override int SaveChanges()
        {
            // With no tracked changes, StoreBeforeSave is skipped but the base save still runs and
            // its count is returned.
            if (!HasChanges())
                return base.SaveChanges();

            StoreBeforeSave();

            return base.SaveChanges();
        }

        public override async Task<int> SaveChangesAsync(CancellationToken cancellationToken)
        {
            if (!HasChanges())
                return await base.SaveChangesAsync(cancellationToken);

            StoreBeforeSave();

            return await base.SaveChangesAsync(cancellationToken);
        }

        private void StoreBeforeSave()
        {
        }

        public StorageChangePropertiesDTO SaveChanges(out int res)
        {
            res = SaveChanges();
            return ChangeProperties;
        }

        public async Task<StorageChangePropertiesDTO> SaveAsync(CancellationToken cancellationToken)
        {
            await SaveChangesAsync(cancellationToken);
            return ChangeProperties;
        }

        public StorageChangePropertiesDTO Save()
        {
            // Discards the affected-row count that SaveChanges(out) reports.
            SaveChanges(out _);

            return ChangeProperties;
        }

        /// <summary>
        /// Filters tracked entries of type T to a single EntityState, such as Added or Modified.
        /// </summary>
        private IEnumerable<DbEntityEntry<T>> By<T>(EntityState state) where T : class
            => ChangeTracker.Entries<T>().Where(e => e.State == state);
    }
}
