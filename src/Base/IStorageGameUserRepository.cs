namespace Sellerix.Storage.GameUser.DAL.Repository.Base
{
    /// <summary>
    /// Marker of every repository; AddStorageGameUserDal registers each class that implements it.
    /// </summary>
    public interface IStorageGameUserRepository
    {
    }
}
