/*
 * Stages users on the injected context and finds them by key; Add writes nothing until that
 * context is saved.
 */
using Sellerix.Storage.GameUser.DAL.Repository.Base;
using Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.DBHelpers;

namespace Sellerix.Storage.GameUser.DAL.Repository.NpgsqlEF.Tracked.Repositories
{
    public class UserRepository : IStorageGameUserRepository
    {
        private readonly GameUserNpgsqlEFContext _context;

        public UserRepository(GameUserNpgsqlEFContext context)
        {
            _context = context;
        }

        public void Add(User user)
        {
            _context.Users.Add(user);
        }

        public User Get(int id)
        {
            // Find returns an already tracked entity before querying, and null if no row matches.
            return _context.Users.Find(id);
        }
    }
}
