/*
 * Identity database context for ApplicationUser, opened with the connection string named
 * DefaultConnection.
 */
using Microsoft.AspNet.Identity.EntityFramework;

namespace LANRENEX.Models.DataBase
{
    public class ApplicationDbContext : IdentityDbContext<ApplicationUser>
    {
        public ApplicationDbContext() : base("DefaultConnection")
        {
        }
    }
}
