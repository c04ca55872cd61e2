/*
 * Save contract met by GameUserNpgsqlEFContext through DbContext's own methods.
 */
namespace Sellerix.Storage.GameUser.DAL.Repository.Base
{
    public interface IStorageGameUserUnitOfWork
    {
        int SaveChanges();

        Task<int> SaveChangesAsync(CancellationToken cancellationToken);
    }
}
