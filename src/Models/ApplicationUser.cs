/*
 * Adds the registration profile fields (names, child's name, province and rules consent) to the
 * Identity user stored in AspNetUsers.
 */
using Microsoft.AspNet.Identity.EntityFramework;

namespace LANRENEX.Models
{
    public class ApplicationUser : IdentityUser
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ChildName { get; set; }
        public string Province { get; set; }
        public bool IsRulesAgree { get; set; }
    }
}
