/*
 * Holds one tenant's code and two name-and-password pairs, one for the login creator and one for
 * the tenant database user, all unchecked strings that stay null until set.
 */
namespace Galtarix.TaldeRo.Install.Common
{
    public class TenantSettings
    {
        public string TenantCode { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Login", Justification = "this is fine")]
        public string TenantLoginCreator { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Login", Justification = "this is fine")]
        public string TenantLoginCreatorPassword { get; set; }

        public string TenantDBUser { get; set; }

        public string TenantDBPassword { get; set; }
    }
}
