/*
 * Reads, saves and deletes users through one ApplicationDbContext kept for the service's lifetime,
 * apart from the per-request context Startup registers.
 */
using LANRENEX.Models;
using LANRENEX.Models.DataBase;
using LANRENEX.Services.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace LANRENEX.Services
{
    public class UserService : IUserService
    {
        private readonly ApplicationDbContext _db = new ApplicationDbContext();

        public IList<ApplicationUser> GetAll()
        {
            return _db.Users.ToList();
        }

        public ApplicationUser GetById(string id)
        {
            return _db.Users.Find(id);
        }

        public ApplicationUser GetByEmail(string email)
        {
            return _db.Users.FirstOrDefault(u => u.Email == email);
        }

        public bool Update(ApplicationUser user)
        {
            // Saves whatever this service's context already tracks, not the argument, so edits
            // must be made on a user got from this service; false means no row was written.
            return _db.SaveChanges() > 0;
        }

        public bool Delete(string id)
        {
            _db.Users.Remove(GetById(id));
            return _db.SaveChanges() > 0;
        }
    }
}
