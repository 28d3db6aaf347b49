/*
 * Returns the default Index view, with no model or logic.
 */
using System.Web.Mvc;

namespace LANRENEX.Controllers
{
    public class BgccController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
    }
}
