/*
 * Extends the ASP.NET Identity user with profile, preference and last-selection data, and takes
 * part in the entity event hooks through IEventData. The constructors set the starting defaults.
 * GenerateUserIdentityAsync turns profile values into claims, and the static
 * UpdateUserAssignmentToInternalRoles keeps membership in the WebApi role in line with TokenExpire
 * using a context it creates itself. OnDelete queues removal of the user's custom module layouts
 * in the caller's context.
 */
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Threading.Tasks;

namespace Zendania.A58.WebApplication.Entities
{
    [MetadataType(typeof(ApplicationUserMetadata))]
    public class ApplicationUser : IdentityUser, IEventData
    {

        private string _FirstName;

        public string FirstName
        {
            get
            {
                // A null value is stored as is but read back as an empty string, so FullName and
                // the FirstName claim get an empty string rather than null.
                return _FirstName ?? string.Empty;
            }
            set
            {
                _FirstName = value;

            }
        }

        public string LastName { get; set; }
        public Gender Gender { get; set; }
        public string FullName
        {
            get
            {
                // Trim drops the separating space when one part is empty. For example, an empty
                // FirstName with LastName "Meyer" gives "Meyer", not " Meyer".
                return $"{FirstName} {LastName}".Trim();
            }
        }

        /// <summary>
        /// Passes straight through to the Identity base. The validation and display rules come from
        /// ApplicationUserMetadata via the MetadataType attribute.
        /// </summary>
        public override string Email
        {
            get
            {
                return base.Email;
            }
            set
            {
                base.Email = value;

            }
        }

        public override string UserName
        {
            get
            {
                return base.UserName;
            }
            set
            {
                base.UserName = value;
            }
        }

        public Guid? LastSelectedOrganization { get; set; }
        public Guid? LastSelectedConsultant { get; set; }
        public Guid? LastSelectedCompany { get; set; }
        public DateTime? LastLoginOn { get; set; }
        public string LastReadMeHash { get; set; }
        public string Theme { get; set; }
        public double TokenExpire { get; set; }

        public bool DashboardDesigner { get; set; }

        public bool ChangePassword { get; set; }
        public virtual ICollection<Users_Organizations> Organizations { get; set; }

        public virtual ICollection<UserGroup> UserGroups { get; set; }

        /// <summary>
        /// Starts with a fresh security stamp and empty collections, and turns on lockout and
        /// two-factor. It also forces a password change and sets a token lifetime of 15.
        /// </summary>
        public ApplicationUser()
        {
            SecurityStamp = Guid.NewGuid().ToString();
            Organizations = new HashSet<Users_Organizations>();
            UserGroups = new HashSet<UserGroup>();
            LockoutEnabled = true;
            TwoFactorEnabled = true;
            // Copies TwoFactorEnabled, so EmailConfirmed is true here. Changing the line above
            // changes this value too.
            EmailConfirmed = TwoFactorEnabled;
            ChangePassword = true;
            TokenExpire = 15;
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one leaves ChangePassword false and
        /// TokenExpire 0. UpdateUserAssignmentToInternalRoles treats a TokenExpire of 0 as "no
        /// WebApi role".
        /// </summary>
        public ApplicationUser(string userName) : base(userName)
        {
            SecurityStamp = Guid.NewGuid().ToString();
            Organizations = new HashSet<Users_Organizations>();
            UserGroups = new HashSet<UserGroup>();
            LockoutEnabled = true;
            TwoFactorEnabled = true;
            EmailConfirmed = TwoFactorEnabled;
        }

        public async Task<System.Security.Claims.ClaimsIdentity> GenerateUserIdentityAsync(UserManager<ApplicationUser> manager)
        {
            return await GenerateUserIdentityAsync(manager, DefaultAuthenticationTypes.ApplicationCookie);
        }

        /// <summary>
        /// Lets the manager build the base identity, then adds profile values as extra claims.
        /// Theme falls back to an empty string, while TokenExpire and ChangePassword are stored as
        /// text, for example "15" and "True".
        /// </summary>
        public async Task<System.Security.Claims.ClaimsIdentity> GenerateUserIdentityAsync(UserManager<ApplicationUser> manager, string authenticationType)
        {
            var userIdentity = await manager.CreateIdentityAsync(this, authenticationType);

            userIdentity.AddClaim(new System.Security.Claims.Claim("FirstName", FirstName, "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/givenname"));
            userIdentity.AddClaim(new System.Security.Claims.Claim("LastName", LastName, "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/surname"));
            userIdentity.AddClaim(new System.Security.Claims.Claim("FullName", FullName, "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name"));
            userIdentity.AddClaim(new System.Security.Claims.Claim("Gender", Gender.ToString(), "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/gender"));
            userIdentity.AddClaim(new System.Security.Claims.Claim("Theme", Theme ?? string.Empty, "http://schemas.microsoft.com/ws/2008/06/identity/claims/userdata"));
            userIdentity.AddClaim(new System.Security.Claims.Claim("TokenExpire", TokenExpire.ToString(), "http://schemas.microsoft.com/ws/2008/06/identity/claims/userdata"));
            userIdentity.AddClaim(new System.Security.Claims.Claim("ChangePassword", ChangePassword.ToString(), "http://schemas.microsoft.com/ws/2008/06/identity/claims/userdata"));

            return userIdentity;
        }

        /// <summary>
        /// Looks the user up again by Id inside its own context. A TokenExpire above zero adds the
        /// WebApi role, and zero or a negative value removes it. If either the role or the user is
        /// not found, nothing is changed.
        /// </summary>
        public static void UpdateUserAssignmentToInternalRoles(ApplicationUser user)
        {

            using (var context = new DatabaseContext())
            {
                using (var roleStore = new RoleStore<IdentityRole>(context))
                {
                    using (var roleManager = new RoleManager<IdentityRole>(roleStore))
                    {
                        var role = roleManager.FindByName("WebApi");

                        if (role != null)
                        {
                            using (var userStore = new UserStore<ApplicationUser>(context))
                            {
                                using (var userManager = new UserManager<ApplicationUser>(userStore))
                                {
                                    var applicationUser = userManager.FindById(user.Id);

                                    if (applicationUser != null)
                                    {
                                        if (user.TokenExpire > 0)
                                        {
                                            userManager.AddToRole(applicationUser.Id, role.Name);
                                        }
                                        else
                                        {
                                            userManager.RemoveFromRole(applicationUser.Id, role.Name);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }

                // Runs after the using blocks have disposed the stores and managers, on the
                // context they all shared.
                context.SaveChanges();
            }

        }

        public void OnCreate(DatabaseContext context, ObjectStateEntry entry)
        {

        }
        public void OnUpdate(DatabaseContext context, ObjectStateEntry entry)
        {

        }
        /// <summary>
        /// Queues removal of every custom layout with this user's Id in the caller's context, so
        /// they go when that context saves.
        /// </summary>
        public void OnDelete(DatabaseContext context, ObjectStateEntry entry)
        {
            var moduleCustomlayouts = context.ModuleCustomLayouts.Where(mcl => mcl.UserId == Id).ToList();
            context.ModuleCustomLayouts.RemoveRange(moduleCustomlayouts);
        }

        /// <summary>
        /// Change tracking is always allowed for users.
        /// </summary>
        public bool OnChangeTracking(DatabaseContext context, ChangeTrack changeTrack)
        {
            return true;
        }

    }
}
