/*
 * Supplies repositories over a TrackedNpgsqlEFContext by specialising the generic repository
 * library with the tracked context and game-user repository types.
 */
using System;
using System.Reflection;
using Sellerix.DAL.IRepositories;
using Sellerix.DAL.Repositories;
using Sellerix.Storage.DAL.Repository.NpgsqlEF.Repositories;
using Sellerix.Storage.GameUser.DAL.Repository.Base;

namespace Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked
{
    public class StorageTrackedRepositoryLibrary : 
        RepositoryLibrary<TrackedNpgsqlEFContext, ITrackedBaseDbContext<StorageChangePropertiesDTO>, IStorageGameUserRepository>, 
        IStorageTrackedRepositoryLibrary,
        IStorageGameUserBaseRepositoryLibrary
    {
        public StorageTrackedRepositoryLibrary()
        {
        }

        public StorageTrackedRepositoryLibrary(TrackedNpgsqlEFContext context) : base(context)
        {
        }

        /// <summary>
        /// Ignores TRepository and returns every type in the assembly holding
        /// StorageGameUserRepositoryLibrary, so lookup draws on that assembly rather than this
        /// class's own.
        /// </summary>
        protected override Type[] GetTypes<TRepository>() => Assembly
            .GetAssembly(typeof(StorageGameUserRepositoryLibrary)).GetTypes();

    }
}
