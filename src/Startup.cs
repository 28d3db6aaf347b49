/*
 * Registers three per-request factories: a database context, a user manager over a store on that
 * same request's context, and a sign-in manager built from that user manager and the request's
 * authentication manager.
 */
using LANRENEX.Models;
using LANRENEX.Models.DataBase;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.AspNet.Identity.Owin;
using Owin;

namespace LANRENEX
{
    public class Startup
    {
        public void Configuration(IAppBuilder app)
        {
            app.CreatePerOwinContext<ApplicationDbContext>((options, context) => new ApplicationDbContext());
            app.CreatePerOwinContext<ApplicationUserManager>((options, context) => new ApplicationUserManager(new UserStore<ApplicationUser>(context.Get<ApplicationDbContext>())));
            app.CreatePerOwinContext<ApplicationSignInManager>((options, context) => new ApplicationSignInManager(context.GetUserManager<ApplicationUserManager>(), context.Authentication));
        }
    }
}
