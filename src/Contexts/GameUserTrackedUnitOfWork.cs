/*
 * Wraps the game-user Npgsql EF context in a tracked unit of work. Its save methods persist
 * changes through the base class and then return a change-properties object. The before-save,
 * after-save and user-tracking hooks are overridden with empty bodies.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Sellerix.DAL.TrackedUnitOfWork.Core;
using Sellerix.DAL.IRepositories.Core;
using Sellerix.Storage.GameUser.DAL.Repository.Base;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.DBHelpers;


namespace Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked.Contexts
{
    public class GameUserTrackedUnitOfWork : BaseTrackedUnitOfWork, ITrackedUnitOfWork<StorageChangePropertiesDTO>
    {
        private StorageChangePropertiesDTO _changeProperties;
        /// <summary>
        /// The object is created on first read and kept for the life of this unit of work, so every
        /// save returns the same instance.
        /// </summary>
        public StorageChangePropertiesDTO ChangeProperties => _changeProperties ??= new StorageChangePropertiesDTO();

        public GameUserTrackedUnitOfWork(GameUserNpgsqlEFContext context)
            : base(context) 
        {
        }

        protected override void StoreBeforeSave()
        {
        }
        
        protected override void StoreAfterSave()
        {
        }

        public async Task<StorageChangePropertiesDTO> SaveAsync(CancellationToken cancellationToken)
        {
            await base.SaveChangesAsync(cancellationToken);

            return ChangeProperties;
        }

        public StorageChangePropertiesDTO Save()
        {
            base.SaveChanges();

            return ChangeProperties;
        }

        protected override void TrackChangedUsers()
        {
        }
        #region ITrackedUnitOfWork implementation

        /// <summary>
        /// Explicit interface member: callers that hold the interface get the base save's int
        /// result, while the public SaveAsync returns the change-properties object instead.
        /// </summary>
        Task<int> ITrackedUnitOfWork<StorageChangePropertiesDTO>.SaveChangesAsync(CancellationToken cancellationToken)
        {
            return base.SaveChangesAsync(cancellationToken);
        }

        #endregion
    }
}
