/*
 * Formats a tenant's name for display, in one of two layouts chosen by whether the profile is the
 * viewer's own.
 */
using System.Linq;
using System.Text;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Resources;

namespace VALBETRA.Core.Units.Associations.Extensions
{
    public static class TenantExtension
    {
        /// <summary>
        /// For one's own profile the result is the "You" label followed by the names in
        /// parentheses, and the phone number is not shown. Otherwise the result is "First Last,
        /// Phone", omitting any part that is empty.
        /// </summary>
        public static string GetTenantFullName(this Tenant tenant, bool OwnProfile)
        {
            var stringBuilder = new StringBuilder();

            if (OwnProfile)
            {
                stringBuilder.Append(Translator.GetText("YouString"));
                stringBuilder.Append(" (");
                // The names are appended without null checks here; a space is added only when both
                // names are present, so a tenant with neither name gets the label followed by "
                // ()".
                stringBuilder.Append(tenant.FirstName);
                if (!string.IsNullOrEmpty(tenant.LastName) && !string.IsNullOrEmpty(tenant.FirstName))
                    stringBuilder.Append(" ");
                stringBuilder.Append(tenant.LastName);
                stringBuilder.Append(")");
            }
            else
            {
                if (!string.IsNullOrEmpty(tenant.FirstName))
                    stringBuilder.Append(tenant.FirstName);
                if (!string.IsNullOrEmpty(tenant.LastName) && !string.IsNullOrEmpty(tenant.FirstName))
                    stringBuilder.Append(" ");
                if (!string.IsNullOrEmpty(tenant.LastName))
                    stringBuilder.Append(tenant.LastName);
                // The comma depends on FirstName and PhoneNumber both being present, so the
                // separator before the phone is not tied to LastName.
                if (!string.IsNullOrEmpty(tenant.FirstName) && !string.IsNullOrEmpty(tenant.PhoneNumber))
                    stringBuilder.Append(", ");
                if (!string.IsNullOrEmpty(tenant.PhoneNumber))
                    stringBuilder.Append(tenant.PhoneNumber);
            }

            return stringBuilder.ToString();
        }
    }
}
