using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Sellerix.DAL.Extensions
{
    public static class DbContextExtensions
    {
        /// <summary>
        /// Registers TContext on PostgreSQL with the named connection string, then lets the caller
        /// register the services that go with it.
        /// </summary>
        public static void AddNpgSqlDbContext<TContext>(this IServiceCollection services, IConfiguration configuration,
            string connectionStringName, Action<IServiceCollection> addServices, string migrationsHistoryTable, string schema)
            where TContext : DbContext
        {
            services.AddDbContext<TContext>(options => options.UseNpgsql(
                configuration.GetConnectionString(connectionStringName),
                npgsql => npgsql.MigrationsHistoryTable(migrationsHistoryTable, schema)));
            addServices(services);
        }
    }
}
