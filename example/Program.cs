// Adds one user for each name given, saves them through the tracked unit of work, then lists
// every stored user. The connection string comes from ConnectionStrings__StorageGameUserEntities.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Sellerix.DAL.IRepositories.Core;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.DBHelpers;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked.Extensions;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked.Repositories;

var services = new ServiceCollection();
services.AddStorageGameUserDal(new ConfigurationBuilder().AddEnvironmentVariables().Build());
using var provider = services.BuildServiceProvider();

using (var scope = provider.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<GameUserNpgsqlEFContext>().Database.EnsureCreated();
    var users = scope.ServiceProvider.GetRequiredService<UserRepository>();
    foreach (var name in args)
    {
        users.Add(new User { Name = name });
    }
    scope.ServiceProvider.GetRequiredService<ITrackedUnitOfWork<StorageChangePropertiesDTO>>().Save();
}

using (var scope = provider.CreateScope())
{
    foreach (var user in scope.ServiceProvider.GetRequiredService<GameUserNpgsqlEFContext>().Users.OrderBy(u => u.Id))
    {
        Console.WriteLine($"{user.Id} {user.Name}");
    }
}
