/*
 * Handles member sign-up, login, logout and password recovery. Registration checks a reCAPTCHA
 * answer with a remote verify service, creates an Identity user with a random password, signs them
 * in and emails that password. Recovery takes two requests: ForgotPassword mails a link carrying
 * an Identity reset token, and PasswordReset redeems it by setting a new random password and
 * mailing it. The user and sign-in managers come from the constructor when injected, otherwise
 * from the current request's OWIN context.
 */
using LANRENEX.Models;
using LANRENEX.Services;
using LANRENEX.Services.Interfaces;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Net;
using Newtonsoft.Json;
using LANRENEX.Helpers;
using System.Net.Mail;

namespace LANRENEX.Controllers
{
    public class JoinController : BaseController
    {
        /// <summary>
        /// Set only by the injecting constructor; when null, the properties below fall back to the
        /// managers in the OWIN context.
        /// </summary>
        private ApplicationUserManager _userManager;
        private ApplicationSignInManager _signInManager;
        private IEmailService _email;
        private IUserService _users;

        /// <summary>
        /// Length of every password GeneratePassword produces, for both new accounts and resets.
        /// </summary>
        private const int _passwordLength = 8;

        public JoinController()
        {
            _email = new EmailService();
            _users = new UserService();
        }

        public JoinController(ApplicationUserManager userManager, ApplicationSignInManager signInManager)
        {
            UserManager = userManager;
            SignInManager = signInManager;
            _email = new EmailService();
            _users = new UserService();
        }

        private IAuthenticationManager AuthenticationManager
        {
            get
            {
                return HttpContext.GetOwinContext().Authentication;
            }
        }

        public ApplicationSignInManager SignInManager
        {
            get
            {
                // Without an injected manager this reads the request context, so it only works
                // while a request is being handled.
                return _signInManager ?? HttpContext.GetOwinContext().Get<ApplicationSignInManager>();
            }
            private set 
            { 
                _signInManager = value; 
            }
        }

        public ApplicationUserManager UserManager
        {
            get
            {
                return _userManager ?? HttpContext.GetOwinContext().GetUserManager<ApplicationUserManager>();
            }
            private set
            {
                _userManager = value;
            }
        }

        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }

        [HttpPost]
        public async Task<ActionResult> Index(RegisterModel model, string province)
        {

            // Province is posted as a separate form field and overwrites whatever the binder put
            // into the model.
            model.Province = province;

            //Google reCaptcha

            var client = new WebClient();

            // The verify endpoint expects a form-encoded body, so the content type must be set
            // before UploadString.
            client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

            // Sends the secret, the widget's response token and the forwarded client address; the
            // request thread waits until the service answers.
            var captchaResponse = client.UploadString(
                      System.Configuration.ConfigurationManager.AppSettings["RecaptchaVerifyUrl"],
                      "secret=YOUR_RECAPTCHA_SECRET&response=" + Request.Form["g-recaptcha-response"] + "&remoteip=" + Request.ServerVariables["HTTP_X_FORWARDED_FOR"]);
            client.Dispose();

            var captchaResult = JsonConvert.DeserializeObject<LANRENEX.Helpers.CaptchaResponse>(captchaResponse);

            // Any value other than true counts as failure; the error only takes effect at the
            // ModelState check below, so it appears alongside other validation errors.
            if (captchaResult.success != true)
            {
                ModelState.AddModelError("", "Please confirm you are not a robot");
            }

            // server validation
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            //register user
            var user = new ApplicationUser { 
                UserName = LANRENEX.Services.AccountService.GetUserName(), 
                Email = model.Email, 
                FirstName = model.FirstName,
                LastName = model.LastName, 
                PhoneNumber = model.PhoneNumber, 
                ChildName =model.ChildFirstName,
                Province = model.Province, 
                IsRulesAgree = model.ConfirmRules
            };

            // The plain text is kept so it can be emailed; Identity stores only a hash of it.
            var password = GeneratePassword();

            var result = await UserManager.CreateAsync(user, password);

            if (result.Succeeded)
            {
                // Signs the new member in at once with a session cookie that ends when the browser
                // closes.
                await SignInManager.SignInAsync(user, isPersistent: false, rememberBrowser: false);

                var subject = "Thank you for registering with Kid Food nation.";
                // {{password}} is a placeholder that the email service fills from the tokens
                // dictionary.
                var body = "You password is {{password}}." + "\r\n" + "Best regards," + "\r\n" + "LANRENEX";
                var tokens = new Dictionary<string,string>();
                tokens.Add("password", password);

                _email.Send(user.Email, subject, body, tokens);
                return View("Thanks");
            }

            // Copies each Identity error message into ModelState so the form can display it.
            AddErrors(result);

            // If we got this far, something failed, redisplay form
            return View();
        }

        [HttpPost]
        public async  Task<ActionResult> Login(string username, string password)
        {
            // Missing credentials get the same 400 as a wrong password.
            if (String.IsNullOrWhiteSpace(username) || String.IsNullOrWhiteSpace(password))
            {
                return new HttpStatusCodeResult(400, "error");
            }

            // This doen't count login failures towards lockout only two factor authentication
            // To enable password failures to trigger lockout, change to shouldLockout: true
            var result = await SignInManager.PasswordSignInAsync(username, password, isPersistent: false, shouldLockout: false);

            // Only Success yields 200; lockout, two-factor and failure results all fall to the 400
            // default.
            switch (result)
            {
                case SignInStatus.Success:
                    return new HttpStatusCodeResult(200);
                case SignInStatus.Failure:
                default:
                    return new HttpStatusCodeResult(400, "error");
            }
        }

        [Authorize]
        public ActionResult LogOut()
        {
            AuthenticationManager.SignOut(DefaultAuthenticationTypes.ApplicationCookie);
            return RedirectToAction("Index", "Home");
        }

        [HttpGet]
        public ActionResult ForgotPassword()
        {
            return View();
        }

        [HttpPost]
        public async Task<ActionResult> ForgotPassword(ForgotPasswordModel model)
        {
            if (!ModelState.IsValid)
            {
                return View();
            }

            var user = this._users.GetByEmail(model.Email);

            // An unknown email still ends at the same PasswordReset view, so the response does not
            // show whether an account exists.
            if (user != null)
            {
                var token = await UserManager.GeneratePasswordResetTokenAsync(user.Id);

                if (!String.IsNullOrWhiteSpace(token))
                {
                    var body = "Reset your password: {{link}}" + "\r\n" + "Best regards," + "\r\n" + "LANRENEX";
                    var tokens = new Dictionary<string,string>();
                    // Passing the request scheme makes Url.Action return an absolute link, which
                    // still works when opened from a mail client.
                    tokens.Add("link", Url.Action("PasswordReset", "Join", new { userId = user.Id, token }, Request.Url.Scheme));

                    this._email.Send(user.Email, "Your password reset - Kid Food nation.", body, tokens);
                }
            }

            return View("PasswordReset");
        }

        // GET: Join/PasswordReset
        public async Task<ActionResult> PasswordReset(string userId, string token)
        {
            // Without a token the view is shown and nothing changes; a bad or expired token makes
            // ResetPasswordAsync fail, and no mail is sent.
            if (token != null)
            {
                var password = GeneratePassword();

                // Redeeming the token replaces the old password with a new random one instead of
                // letting the user choose it.
                var reset = await UserManager.ResetPasswordAsync(userId, token, password);

                if (reset.Succeeded)
                {

                    // build email here
                    var body = "You password has been reset to {{password}}." + "\r\n" + "Best regards," + "\r\n" + "LANRENEX";
                    var tokens = new Dictionary<string,string>();
                    tokens.Add("password", password);

                    this._email.Send(this._users.GetById(userId).Email, "Your password reset - Kid Food nation.", body, tokens);
                }
            }

            return View();
        }

        #region Helpers

        private void AddErrors(IdentityResult result)
        {
            foreach (var error in result.Errors)
            {
                ModelState.AddModelError("", error);
            }
        }

        #endregion

        #region Generate Password
        /// <summary>
        /// Builds each character on its own: four random bytes become an unsigned integer, and that
        /// value modulo 62 picks a letter or digit.
        /// </summary>
        private string GeneratePassword()
        {
            string allChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890";
            string password = "";

            using (var rng = new RNGCryptoServiceProvider())
            {
                var buffer = new byte[4];

                for (int i = 0; i < _passwordLength; i++)
                {
                    rng.GetBytes(buffer);
                    // Example: bytes giving 100 yield 100 % 62 = 38, and allChars[38] is 'm',
                    // since A–Z fill 0–25, a–z 26–51 and the digits 52–61.
                    password += allChars[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)allChars.Length)];
                }
            }

            return password;
        }
        #endregion
    }
}
