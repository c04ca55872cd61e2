/*
 * Unit of work whose saves return a T, plus an async save returning a count.
 */
namespace Sellerix.DAL.IRepositories.Core
{
    public interface ITrackedUnitOfWork<T>
    {
        T Save();

        Task<T> SaveAsync(CancellationToken cancellationToken);

        Task<int> SaveChangesAsync(CancellationToken cancellationToken);
    }
}
