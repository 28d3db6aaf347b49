/*
 * On start, registers areas and the default {controller}/{action}/{id} route, so an empty path
 * goes to Home/Index, migrates the database to the latest version, then runs Startup's
 * registrations.
 */
using LANRENEX.Migrations;
using Owin;
using System.Data.Entity.Migrations;
using System.Web.Mvc;
using System.Web.Routing;

namespace LANRENEX
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional });
            new DbMigrator(new Configuration()).Update();
            new Startup().Configuration(new AppBuilder());
        }
    }
}
