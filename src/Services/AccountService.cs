using System.Web;

namespace LANRENEX.Services
{
    public static class AccountService
    {
        // The user name of the account being registered is the e-mail posted with the form.
        public static string GetUserName()
        {
            return HttpContext.Current.Request.Form["Email"];
        }
    }
}
