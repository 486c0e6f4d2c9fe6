/*
 * Holds three string settings for an account: a certificate, a sign-in location and a sign-out
 * location. Each starts as an empty string and has no serialization attributes.
 */
namespace DalsaTix.Core.Model.Authentication.Saml
{
    /// <summary>
    /// Application settings.
    /// </summary>
    public class AccountSettings
    {
        private string certificate = string.Empty;
        private string singleSignInLocation = string.Empty;
        private string signOutLocation = string.Empty;

        public string Certificate
        {
            get { return this.certificate; }
            set { this.certificate = value; }
        }

        public string SingleSignInLocation
        {
            get { return this.singleSignInLocation; }
            set { this.singleSignInLocation = value; }
        }

        public string SignOutLocation
        {
            get { return this.signOutLocation; }
            set { this.signOutLocation = value; }
        }
    }
}
