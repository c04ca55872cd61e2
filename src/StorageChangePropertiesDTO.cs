/*
 * Empty type with no members, so saves return an object that carries no data.
 */
using Sellerix.Storage.GameUser.DAL.Repository.Base;

namespace Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked
{
    public class StorageChangePropertiesDTO
    {

        public StorageChangePropertiesDTO()
        {
            
        }


    }
}
