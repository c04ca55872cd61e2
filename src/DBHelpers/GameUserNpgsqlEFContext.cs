/*
 * EF Core context over the Users set that also serves as IStorageGameUserUnitOfWork, whose two
 * save methods DbContext already supplies.
 */
using Microsoft.EntityFrameworkCore;
using Sellerix.Storage.GameUser.DAL.Repository.Base;

namespace Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.DBHelpers
{
    public class GameUserNpgsqlEFContext : DbContext, IStorageGameUserUnitOfWork
    {
        public GameUserNpgsqlEFContext(DbContextOptions<GameUserNpgsqlEFContext> options) : base(options)
        {
        }

        public DbSet<User> Users { get; set; }
    }
}
