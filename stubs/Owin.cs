// Stand-in for OWIN and Identity's OWIN part, which no registry serves: what Startup registers is made once a request;
// sign-in and sign-out are ASP.NET forms authentication.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Security;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;
using Microsoft.Owin.Security;

namespace Owin
{
    public interface IAppBuilder { }

    public class AppBuilder : IAppBuilder { }

    public static class AppBuilderExtensions
    {
        internal static readonly Dictionary<string, Func<OwinContext, object>> Factories = new Dictionary<string, Func<OwinContext, object>>();

        public static IAppBuilder CreatePerOwinContext<T>(this IAppBuilder app, Func<IdentityFactoryOptions<T>, OwinContext, T> createCallback)
        {
            Factories[typeof(T).FullName] = context => createCallback(new IdentityFactoryOptions<T>(), context);
            return app;
        }
    }
}

namespace Microsoft.Owin
{
    public class OwinContext : Dictionary<string, object>, IAuthenticationManager
    {
        public IAuthenticationManager Authentication => this;

        public T Get<T>(string key)
        {
            if (!ContainsKey(key))
                this[key] = global::Owin.AppBuilderExtensions.Factories[key](this);
            return (T)this[key];
        }

        /// <summary>
        /// Ends the forms session whatever types are passed; the real call signs out only the named
        /// types.
        /// </summary>
        public void SignOut(params string[] authenticationTypes) => FormsAuthentication.SignOut();
    }
}

namespace Microsoft.Owin.Security
{
    public interface IAuthenticationManager
    {
        void SignOut(params string[] authenticationTypes);
    }
}

namespace Microsoft.AspNet.Identity.Owin
{
    public class IdentityFactoryOptions<T> { }

    public static class OwinContextExtensions
    {
        public static T Get<T>(this OwinContext context) => context.Get<T>(typeof(T).FullName);
        public static TManager GetUserManager<TManager>(this OwinContext context) => context.Get<TManager>();
    }

    public enum SignInStatus { Success, Failure }

    public class SignInManager<TUser, TKey> where TUser : IdentityUser
    {
        private readonly UserManager<TUser> _userManager;

        public SignInManager(UserManager<TUser> userManager, IAuthenticationManager authenticationManager) { _userManager = userManager; }

        public Task SignInAsync(TUser user, bool isPersistent, bool rememberBrowser)
        {
            FormsAuthentication.SetAuthCookie(user.UserName, isPersistent);
            return Task.FromResult(0);
        }

        /// <summary>
        /// Ignores shouldLockout and gives only Success or Failure; the real one can also return
        /// LockedOut or RequiresVerification.
        /// </summary>
        public async Task<SignInStatus> PasswordSignInAsync(string userName, string password, bool isPersistent, bool shouldLockout)
        {
            var user = await _userManager.FindAsync(userName, password);
            if (user != null)
                await SignInAsync(user, isPersistent, false);
            return user != null ? SignInStatus.Success : SignInStatus.Failure;
        }
    }
}

namespace System.Web
{
    public static class HttpContextBaseExtensions
    {
        public static OwinContext GetOwinContext(this HttpContextBase context) =>
            (OwinContext)(context.Items["owin.Environment"] ?? (context.Items["owin.Environment"] = new OwinContext()));
    }
}
