/*
 * Tests the DAL registrations against real PostgreSQL databases, one per test. ConnectionString
 * swaps each test's database name into the server settings from the environment,
 * ProviderWithTables recreates that database empty, and StoredNames reads rows back through a
 * fresh scope so only saved data counts.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;
using Sellerix.DAL.IRepositories.Core;
using Sellerix.Storage.GameUser.DAL.Repository.Base;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.DBHelpers;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked.Contexts;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked.Extensions;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked.Repositories;
using Xunit;

namespace Sellerix.Storage.GameUser.DAL.Tests
{
    /// <summary>
    /// Each test works in a database of its own on the server that with-postgres.sh starts.
    /// </summary>
    public class StorageGameUserDalTests
    {
        /// <summary>
        /// Keeps host, credentials and the other settings from the environment's connection string
        /// and replaces only the database name.
        /// </summary>
        private static string ConnectionString(string database) => new NpgsqlConnectionStringBuilder(
            Environment.GetEnvironmentVariable("ConnectionStrings__StorageGameUserEntities")) { Database = database }.ConnectionString;

        private static ServiceProvider Provider(string database)
        {
            // GetConnectionString reads the ConnectionStrings section, so this colon key supplies
            // the StorageGameUserEntities string.
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["ConnectionStrings:StorageGameUserEntities"] = ConnectionString(database)
            }).Build();
            var services = new ServiceCollection();
            services.AddStorageGameUserDal(configuration);
            return services.BuildServiceProvider();
        }

        private static ServiceProvider ProviderWithTables(string database)
        {
            var provider = Provider(database);
            using var scope = provider.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<GameUserNpgsqlEFContext>();
            // Dropping first keeps rows from an earlier run out of the assertions; EnsureCreated
            // then builds the tables from the model without migrations.
            context.Database.EnsureDeleted();
            context.Database.EnsureCreated();
            return provider;
        }

        private static string[] StoredNames(ServiceProvider provider)
        {
            using var scope = provider.CreateScope();
            // Ordering by Id gives a fixed order for the array comparisons.
            return scope.ServiceProvider.GetRequiredService<GameUserNpgsqlEFContext>().Users
                .OrderBy(u => u.Id).Select(u => u.Name).ToArray();
        }

        [Fact]
        public void AddStorageGameUserDal_RegistersContextUnitsOfWorkAndRepositories()
        {
            using var provider = Provider("registration");
            using var scope = provider.CreateScope();
            var context = scope.ServiceProvider.GetRequiredService<GameUserNpgsqlEFContext>();

            // The same instance shows the unit-of-work registration resolves to the scope's
            // context rather than a second one.
            Assert.Same(context, scope.ServiceProvider.GetRequiredService<IStorageGameUserUnitOfWork>());
            Assert.IsType<GameUserTrackedUnitOfWork>(scope.ServiceProvider.GetRequiredService<ITrackedUnitOfWork<StorageChangePropertiesDTO>>());
            Assert.NotNull(scope.ServiceProvider.GetRequiredService<UserRepository>());
            Assert.Equal(ConnectionString("registration"), context.Database.GetConnectionString());
            // The history table script names schema dbo, so the context was configured with that
            // migrations history table.
            Assert.Contains("dbo.\"__EFMigrationsHistory\"", context.GetService<IHistoryRepository>().GetCreateScript());
        }

        [Fact]
        public async Task TrackedUnitOfWork_SavesRepositoryChangesAndReturnsOneChangeRecord()
        {
            using var provider = ProviderWithTables("tracked_save");
            using (var scope = provider.CreateScope())
            {
                var users = scope.ServiceProvider.GetRequiredService<UserRepository>();
                var unitOfWork = scope.ServiceProvider.GetRequiredService<ITrackedUnitOfWork<StorageChangePropertiesDTO>>();
                users.Add(new User { Name = "Alice" });
                users.Add(new User { Name = "Bob" });
                var changes = unitOfWork.Save();
                // Read through another scope, so this proves Save wrote the rows rather than only
                // tracking them.
                Assert.Equal(new[] { "Alice", "Bob" }, StoredNames(provider));

                users.Add(new User { Name = "Carol" });
                // Same asserts the async save hands back the very object the first save returned.
                Assert.Same(changes, await unitOfWork.SaveAsync(CancellationToken.None));

                users.Add(new User { Name = "Dan" });
                users.Add(new User { Name = "Eve" });
                // The count is rows written: the two users added since the last save.
                Assert.Equal(2, await unitOfWork.SaveChangesAsync(CancellationToken.None));
            }
            // Carol appears here, so SaveAsync persisted her although its result was only compared
            // by reference.
            Assert.Equal(new[] { "Alice", "Bob", "Carol", "Dan", "Eve" }, StoredNames(provider));
        }

        [Fact]
        public void StorageGameUserUnitOfWork_SavesWhatTheRepositoryAdded()
        {
            using var provider = ProviderWithTables("unit_of_work_save");
            var user = new User { Name = "Alice" };
            using (var scope = provider.CreateScope())
            {
                scope.ServiceProvider.GetRequiredService<UserRepository>().Add(user);
                // One row is written, and the save also fills user.Id, which the next scope looks
                // up.
                Assert.Equal(1, scope.ServiceProvider.GetRequiredService<IStorageGameUserUnitOfWork>().SaveChanges());
            }
            using (var scope = provider.CreateScope())
            {
                // A fresh scope's context tracks nothing, so Get must load the row from the
                // database.
                Assert.Equal("Alice", scope.ServiceProvider.GetRequiredService<UserRepository>().Get(user.Id).Name);
            }
        }

        [Fact]
        public void TrackedUnitOfWork_BuiltOverTheScopesContext_SavesPendingChange()
        {
            using var provider = ProviderWithTables("caller_tracked_unit_of_work");
            using (var scope = provider.CreateScope())
            {
                // Built over the scope's own context before the repository adds, so both work on
                // one instance.
                var unitOfWork = new TrackedUnitOfWork(scope.ServiceProvider.GetRequiredService<GameUserNpgsqlEFContext>());
                scope.ServiceProvider.GetRequiredService<UserRepository>().Add(new User { Name = "Alice" });
                unitOfWork.Save();
            }
            Assert.Equal(new[] { "Alice" }, StoredNames(provider));
        }
    }
}
