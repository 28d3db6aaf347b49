/*
 * Serves the home, about and contact pages; About and Contact hand their views a short message
 * through ViewBag.
 */
using System;
using System.Web.Mvc;

namespace LANRENEX.Controllers
{
    public class HomeController : BaseController
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult About()
        {
            ViewBag.Message = "Your application description page.";

            return View();
        }

        public ActionResult Contact()
        {
            ViewBag.Message = "Your contact page.";

            return View();
        }
    }
}
