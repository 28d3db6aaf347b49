// Stand-in for ASP.NET Identity, which no registry serves: the members this site calls, over the site's DbContext.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web.Security;
using Microsoft.AspNet.Identity.EntityFramework;

namespace Microsoft.AspNet.Identity
{
    public static class DefaultAuthenticationTypes { public const string ApplicationCookie = "ApplicationCookie"; }

    public class IdentityResult
    {
        public IdentityResult(params string[] errors) { Errors = errors; }
        public static IdentityResult Success => new IdentityResult();
        public bool Succeeded => !Errors.Any();
        public IEnumerable<string> Errors { get; }
    }

    public class PasswordHasher
    {
        public string HashPassword(string password, byte[] salt = null)
        {
            // Writes the salt and then the 32-byte key, with no leading format byte as Identity's
            // own hasher writes; the salt argument exists only in this stub.
            using (var pbkdf2 = salt == null ? new Rfc2898DeriveBytes(password, 16) : new Rfc2898DeriveBytes(password, salt))
                return Convert.ToBase64String(pbkdf2.Salt.Concat(pbkdf2.GetBytes(32)).ToArray());
        }

        public bool VerifyHashedPassword(string hashedPassword, string providedPassword) =>
            hashedPassword == HashPassword(providedPassword, Convert.FromBase64String(hashedPassword).Take(16).ToArray());
    }

    public class UserManager<TUser> where TUser : IdentityUser
    {
        private readonly PasswordHasher _hasher = new PasswordHasher();
        private readonly DbContext _db;

        public UserManager(UserStore<TUser> store) { _db = store.Context; }

        private DbSet<TUser> Users => _db.Set<TUser>();

        /// <summary>
        /// Checks only for a taken user name; the real CreateAsync also runs the user and password
        /// validators, such as the six-character minimum.
        /// </summary>
        public Task<IdentityResult> CreateAsync(TUser user, string password)
        {
            if (Users.Any(u => u.UserName == user.UserName))
                return Task.FromResult(new IdentityResult("Name " + user.UserName + " is already taken."));
            Users.Add(user);
            return SetPassword(user, password);
        }

        public Task<TUser> FindAsync(string userName, string password)
        {
            var user = Users.FirstOrDefault(u => u.UserName == userName);
            return Task.FromResult(user != null && _hasher.VerifyHashedPassword(user.PasswordHash, password) ? user : null);
        }

        // Works once (the stamp changes) and only for its user.
        private byte[] ResetToken(TUser user) => Encoding.UTF8.GetBytes(user.Id + "|" + user.SecurityStamp);

        /// <summary>
        /// Signs the token with MachineKey itself, where the real manager uses its
        /// UserTokenProvider and throws when none is set.
        /// </summary>
        public Task<string> GeneratePasswordResetTokenAsync(string userId) =>
            Task.FromResult(Convert.ToBase64String(MachineKey.Protect(ResetToken(Users.Find(userId)), "ResetPassword")));

        public Task<IdentityResult> ResetPasswordAsync(string userId, string token, string newPassword)
        {
            var user = Users.Find(userId);
            if (!MachineKey.Unprotect(Convert.FromBase64String(token), "ResetPassword").SequenceEqual(ResetToken(user)))
                return Task.FromResult(new IdentityResult("Invalid token."));
            return SetPassword(user, newPassword);
        }

        private Task<IdentityResult> SetPassword(TUser user, string password)
        {
            user.PasswordHash = _hasher.HashPassword(password);
            user.SecurityStamp = Guid.NewGuid().ToString();
            _db.SaveChanges();
            return Task.FromResult(IdentityResult.Success);
        }
    }

    public static class UserManagerExtensions
    {
        public static IdentityResult Create<TUser>(this UserManager<TUser> manager, TUser user, string password) where TUser : IdentityUser =>
            manager.CreateAsync(user, password).Result;
    }
}

namespace Microsoft.AspNet.Identity.EntityFramework
{
    /// <summary>
    /// Lacks the real IdentityUser's confirmation, lockout, two-factor, role, claim and login
    /// members.
    /// </summary>
    public class IdentityUser
    {
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public string UserName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string PasswordHash { get; set; }
        public string SecurityStamp { get; set; }
    }

    public class IdentityDbContext<TUser> : DbContext where TUser : IdentityUser
    {
        public IdentityDbContext(string nameOrConnectionString) : base(nameOrConnectionString) { }
        public virtual IDbSet<TUser> Users { get; set; }
        protected override void OnModelCreating(DbModelBuilder modelBuilder) => modelBuilder.Entity<TUser>().ToTable("AspNetUsers");
    }

    public class UserStore<TUser> where TUser : IdentityUser
    {
        public UserStore(DbContext context) { Context = context; }
        public DbContext Context { get; }
    }
}
