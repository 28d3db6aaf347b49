/*
 * Base MVC controller whose post-action hook replaces ViewBag.Analytics with markup from
 * SiteCatalystRenderer, built from a normalized page path. It also appends " registered" to
 * ViewBag.BodyClass for signed-in users.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Web.Mvc;

namespace LANRENEX.Controllers
{
    public class BaseController : Controller
    {
        private const string basePath = "/promos/kidfoodnation/";

        /// <summary>
        /// True for local requests, or for hosts whose first label is dev, branch, test or
        /// ext-promos.
        /// </summary>
        protected bool IsDevelopment()
        {
            if (Request.IsLocal)
                return true;
            var re = new Regex(@"^(dev|branch|test|ext-promos)\.", RegexOptions.IgnoreCase);
            if (re.IsMatch(Request.Url.Authority))
                return true;

            return false;
        }

        protected override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            base.OnActionExecuted(filterContext);
            using (var textWriter = new StringWriter())
            {
                dynamic analytics = ViewBag.Analytics;
                // If the action left no value, the path minus its leading slash is used, so
                // /recipes/42/edit gives recipes/42/edit.
                if (string.IsNullOrEmpty(analytics))
                    analytics = Request.Path.Substring(1);
                analytics = basePath + analytics;
                // Numeric segments collapse, so /promos/kidfoodnation/recipes/42/edit becomes
                // /promos/kidfoodnation/recipes/edit.
                analytics = Regex.Replace(analytics, "/[0-9]+/", "/");
                var renderer = new SiteCatalystRenderer(analytics);
                renderer.Render(textWriter, !IsDevelopment());
                ViewBag.Analytics = textWriter.GetStringBuilder().ToString();
            }

            if (Request.IsAuthenticated)
                ViewBag.BodyClass += " registered";
        }
    }
}
