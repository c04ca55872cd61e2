/*
 * A row of the Users set: an Id key and a name.
 */
namespace Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.DBHelpers
{
    public class User
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
