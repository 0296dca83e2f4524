// Replacement for ASP.NET Identity 2 (not served by any registry here): only the members the web application's
// data layer calls, written from its callers. Users, roles and their links are kept by Entity Framework in the
// AspNetUsers, AspNetRoles and AspNetUserRoles tables; the managers change the context, and the caller saves it.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
    /// <summary>
    /// Imitates the ASP.NET Identity 2 managers and stores over an Entity Framework context; unlike
    /// the library, nothing here returns an IdentityResult or calls SaveChanges.
    /// </summary>
    public static class DefaultAuthenticationTypes
    {
        public const string ApplicationCookie = "ApplicationCookie";
    }

    public class UserManager<TUser> : IDisposable where TUser : EntityFramework.IdentityUser
    {
        private readonly EntityFramework.UserStore<TUser> store;

        public UserManager(EntityFramework.UserStore<TUser> store)
        {
            this.store = store;
        }

        public TUser FindById(string userId) => store.Context.Set<TUser>().Find(userId);

        /// <summary>
        /// The library throws InvalidOperationException for an unknown user id and fails when the
        /// user already has the role; here an unknown id gives a NullReferenceException and a
        /// repeat does nothing.
        /// </summary>
        public void AddToRole(string userId, string role)
        {
            TUser user = FindById(userId);
            string roleId = store.RoleId(role);
            if (!user.Roles.Any(r => r.RoleId == roleId))
            {
                user.Roles.Add(new EntityFramework.IdentityUserRole { UserId = userId, RoleId = roleId });
            }
        }

        public void RemoveFromRole(string userId, string role)
        {
            TUser user = FindById(userId);
            string roleId = store.RoleId(role);
            foreach (var userRole in user.Roles.Where(r => r.RoleId == roleId).ToList())
            {
                user.Roles.Remove(userRole);
                store.Context.Set<EntityFramework.IdentityUserRole>().Remove(userRole);
            }
        }

        /// <summary>
        /// Claims: the user's id, name and roles.
        /// </summary>
        public Task<ClaimsIdentity> CreateIdentityAsync(TUser user, string authenticationType)
        {
            // The library also adds identity-provider and security-stamp claims, which this stub
            // leaves out.
            var identity = new ClaimsIdentity(authenticationType, ClaimTypes.Name, ClaimTypes.Role);
            identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, user.Id));
            identity.AddClaim(new Claim(ClaimTypes.Name, user.UserName ?? string.Empty));
            var roleIds = user.Roles.Select(r => r.RoleId).ToList();
            foreach (var role in roleIds.Count == 0 ? new List<EntityFramework.IdentityRole>() : store.Context.Set<EntityFramework.IdentityRole>().Where(r => roleIds.Contains(r.Id)).ToList())
            {
                identity.AddClaim(new Claim(ClaimTypes.Role, role.Name));
            }
            return Task.FromResult(identity);
        }

        public void Dispose() { }
    }

    public class RoleManager<TRole> : IDisposable where TRole : EntityFramework.IdentityRole
    {
        private readonly EntityFramework.RoleStore<TRole> store;

        public RoleManager(EntityFramework.RoleStore<TRole> store)
        {
            this.store = store;
        }

        public TRole FindByName(string roleName) => store.Context.Set<TRole>().FirstOrDefault(r => r.Name == roleName);

        /// <summary>
        /// An existing name throws here, where the library returns a failed IdentityResult.
        /// </summary>
        public void Create(TRole role)
        {
            if (FindByName(role.Name) != null)
            {
                throw new InvalidOperationException($"Role {role.Name} already exists.");
            }
            store.Context.Set<TRole>().Add(role);
        }

        public void Dispose() { }
    }
}

namespace Microsoft.AspNet.Identity.EntityFramework
{
    public class IdentityUserRole
    {
        public virtual string UserId { get; set; }

        public virtual string RoleId { get; set; }
    }

    public class IdentityUser
    {
        public IdentityUser()
        {
            Id = Guid.NewGuid().ToString();
            Roles = new List<IdentityUserRole>();
        }

        public IdentityUser(string userName) : this()
        {
            UserName = userName;
        }

        public virtual string Id { get; set; }

        public virtual string Email { get; set; }

        public virtual bool EmailConfirmed { get; set; }

        public virtual string SecurityStamp { get; set; }

        public virtual bool TwoFactorEnabled { get; set; }

        public virtual bool LockoutEnabled { get; set; }

        public virtual string UserName { get; set; }

        public virtual ICollection<IdentityUserRole> Roles { get; private set; }
    }

    public class IdentityRole
    {
        public IdentityRole()
        {
            Id = Guid.NewGuid().ToString();
        }

        public IdentityRole(string roleName) : this()
        {
            Name = roleName;
        }

        public string Id { get; set; }

        public string Name { get; set; }
    }

    public class UserStore<TUser> : IDisposable where TUser : IdentityUser
    {
        public UserStore(DbContext context)
        {
            Context = context;
        }

        public DbContext Context { get; }

        internal string RoleId(string roleName) =>
            Context.Set<IdentityRole>().Where(r => r.Name == roleName).Select(r => r.Id).FirstOrDefault()
            ?? throw new InvalidOperationException($"Role {roleName} does not exist.");

        public void Dispose() { }
    }

    public class RoleStore<TRole> : IDisposable where TRole : IdentityRole
    {
        public RoleStore(DbContext context)
        {
            Context = context;
        }

        public DbContext Context { get; }

        public void Dispose() { }
    }

    public class IdentityDbContext<TUser> : DbContext where TUser : IdentityUser
    {
        public IdentityDbContext(string nameOrConnectionString) : base(nameOrConnectionString) { }

        public virtual IDbSet<TUser> Users { get; set; }

        public virtual IDbSet<IdentityRole> Roles { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            var user = modelBuilder.Entity<TUser>().ToTable("AspNetUsers");
            user.HasMany(u => u.Roles).WithRequired().HasForeignKey(ur => ur.UserId);
            user.Property(u => u.UserName).IsRequired().HasMaxLength(256);
            user.Property(u => u.Email).HasMaxLength(256);

            modelBuilder.Entity<IdentityUserRole>().HasKey(r => new { r.UserId, r.RoleId }).ToTable("AspNetUserRoles");

            var role = modelBuilder.Entity<IdentityRole>().ToTable("AspNetRoles");
            role.Property(r => r.Name).IsRequired().HasMaxLength(256);
        }
    }
}
