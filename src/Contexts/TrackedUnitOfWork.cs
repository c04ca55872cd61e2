/*
 * Saves the game-user EF context through the base tracked unit of work and returns a
 * change-properties object that is created on first read. The save hooks are empty, so nothing
 * here fills that object.
 */
using Sellerix.DAL.IRepositories.Core;
using Sellerix.DAL.TrackedUnitOfWork.Core;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.DBHelpers;

namespace Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked.Contexts;

public class TrackedUnitOfWork : BaseTrackedUnitOfWork, ITrackedUnitOfWork<StorageChangePropertiesDTO>
{
    private StorageChangePropertiesDTO _changeProperties;
    /// <summary>
    /// Created once and then reused, so repeated Save or SaveAsync calls return the same instance.
    /// </summary>
    public StorageChangePropertiesDTO ChangeProperties => _changeProperties ?? (_changeProperties = new());

    public TrackedUnitOfWork(GameUserNpgsqlEFContext context) : base(context)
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

    /// <summary>
    /// does base save without mapping changes
    /// </summary>
    Task<int> ITrackedUnitOfWork<StorageChangePropertiesDTO>.SaveChangesAsync(CancellationToken cancellationToken)
    {
        // Reachable only through the interface; it returns the base result instead of
        // ChangeProperties.
        return base.SaveChangesAsync(cancellationToken);
    }
}
