/*
 * Reads profile values from claims on an identity: each method takes the first claim of one fixed
 * type and returns its text, or parses it into a gender, a number or a flag. A missing claim
 * yields an empty string, zero or false instead of an error.
 */
using Microsoft.AspNet.Identity;
using Zendania.A58.WebApplication;
using System.Security.Claims;
using System.Security.Principal;

namespace Microsoft.AspNet.Identity
{
    public static class IdentityExtensions
    {
        public static string GetFirstName(this IIdentity value)
        {
            // The as cast gives null for an identity that is not a ClaimsIdentity, so FindFirst
            // then throws; every method here needs a ClaimsIdentity.
            var claim = (value as ClaimsIdentity).FindFirst("FirstName");
            return (claim != null) ? claim.Value : string.Empty;
        }

        public static string GetLastName(this IIdentity value)
        {
            var claim = (value as ClaimsIdentity).FindFirst("LastName");
            return (claim != null) ? claim.Value : string.Empty;
        }

        public static string GetFullName(this IIdentity value)
        {
            var claim = (value as ClaimsIdentity).FindFirst("FullName");
            return (claim != null) ? claim.Value : string.Empty;
        }

        public static Gender GetGender(this IIdentity value)
        {
            var claim = (value as ClaimsIdentity).FindFirst("Gender");
            var gender = Gender.Unkown;

            // Enum.TryParse writes default(Gender) when parsing fails, so Unkown is kept only when
            // the claim is absent.
            if (claim != null)
                System.Enum.TryParse(claim.Value, out gender);

            return gender;
        }

        public static string GetTheme(this IIdentity value)
        {
            var claim = (value as ClaimsIdentity).FindFirst("Theme");
            return (claim != null) ? claim.Value : string.Empty;
        }

        public static double GetTokenExpire(this IIdentity value)
        {
            var claim = (value as ClaimsIdentity).FindFirst("TokenExpire");
            double tokenExpire = 0;

            // Unparsable text leaves tokenExpire at 0, the same as a missing claim.
            if (claim != null)
                double.TryParse(claim.Value, out tokenExpire);

            return tokenExpire;
        }

        public static bool GetChangePassword(this IIdentity value)
        {
            bool changePassword = false;

            var claim = (value as ClaimsIdentity).FindFirst("ChangePassword");
            if (claim != null)
                bool.TryParse(claim.Value, out changePassword);
            
            return changePassword;
        }   
    }
}
