/*
 * Configures Entity Framework code-first migrations for the application database and seeds a
 * default admin account. Seed creates that user through ASP.NET Identity only when the user name
 * is not already present.
 */
namespace LANRENEX.Migrations
{
    using LANRENEX.Models.DataBase;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Linq;
    using LANRENEX.Models;
    using Microsoft.AspNet.Identity;
    using Microsoft.AspNet.Identity.EntityFramework;

    internal sealed class Configuration : DbMigrationsConfiguration<LANRENEX.Models.DataBase.ApplicationDbContext>
    {
        public Configuration()
        {
            // Schema changes must come from explicit migration classes.
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(LANRENEX.Models.DataBase.ApplicationDbContext context)
        {
            //-- Create Default Admin User
            string adminUser = "admin@portal.example";

            context.SaveChanges();

            // Seed can run on every database update, so this lookup keeps repeat runs from adding
            // a duplicate admin.
            if (context.Users.FirstOrDefault(x => x.UserName == adminUser) == null)
            {
                var user = new ApplicationUser { FirstName = "Admin", LastName = "Admin", UserName = adminUser, Province = "Ontario", PhoneNumber = "555-010-0000" };
                
                var userManager = new UserManager<ApplicationUser>(new UserStore<ApplicationUser>(context));
                // UserManager hashes the password before the store saves the user.
                userManager.Create(user, "CHANGE_ME_PASSWORD");
            }
        }
    }
}
