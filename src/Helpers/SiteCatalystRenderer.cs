/*
 * Writes a page-name tag into a view. When live, it loads /js/s_code.js, sets s.pageName and calls
 * s.t(); otherwise it writes only an HTML comment. In both cases the name is encoded for where it
 * lands.
 */
using System.IO;
using System.Web;

namespace LANRENEX
{
    public class SiteCatalystRenderer
    {
        private readonly string _pageName;

        public SiteCatalystRenderer(string pageName)
        {
            _pageName = pageName;
        }

        public void Render(TextWriter writer, bool live)
        {
            if (live)
                writer.Write("<script src=\"/js/s_code.js\"></script><script>s.pageName=\"{0}\";s.t();</script>", HttpUtility.JavaScriptStringEncode(_pageName));
            else
                writer.Write("<!-- {0} -->", HttpUtility.HtmlEncode(_pageName));
        }
    }
}
