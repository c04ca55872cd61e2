/*
 * Registers the game-user storage data layer in three steps: the Npgsql EF context under a fixed
 * connection-string name, the two unit-of-work services inside the context registration's
 * callback, and then the types found for the repository interface.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Sellerix.Storage.GameUser.DAL.Repository.Base;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.DBHelpers;
using Sellerix.DAL.Extensions;
using Sellerix.DAL.IRepositories.Core;
using Sellerix.DIExtensions;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked.Contexts;

namespace Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked.Extensions
{
    public static class ContextExtensions
    {
        public const string StorageGameUserConnectionStringName = "StorageGameUserEntities";

        public static void AddStorageGameUserDal(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddNpgSqlDbContext<GameUserNpgsqlEFContext>(configuration, StorageGameUserConnectionStringName, ser =>
            {
                // Forwards the interface to the context resolved from the same provider instead of
                // building a separate object.
                ser.AddScoped<IStorageGameUserUnitOfWork>(p => p.GetRequiredService<GameUserNpgsqlEFContext>());
                // Resolved per scope and given the context through its constructor.
                ser.AddScoped<ITrackedUnitOfWork<StorageChangePropertiesDTO>, GameUserTrackedUnitOfWork>();
            }, "__EFMigrationsHistory", "dbo");
            services.RegisterAllByInterface<IStorageGameUserRepository>();
        }
    }
}
