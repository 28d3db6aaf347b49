using LANRENEX.Models;
using System.Collections.Generic;

namespace LANRENEX.Services.Interfaces
{
    /// <summary>
    /// User access keyed by string id or email; the admin and join controllers rely on these
    /// lookups, updates and deletes.
    /// </summary>
    public interface IUserService
    {
        IList<ApplicationUser> GetAll();
        ApplicationUser GetById(string id);
        ApplicationUser GetByEmail(string email);

        bool Update(ApplicationUser user);
        bool Delete(string id);
    }
}
