/*
 * Sign-in request and reply. The request carries a user ID, password and session token. The reply
 * reports whether authentication succeeded, the user's ID, identity, name, email and group
 * identities, a server session ID and a session ID, with an int error code and message.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Security
{
    public class AuthenticateRequest
    {
        public string UserID { get; set; }
        public string Password { get; set; }
        public string SessionToken { get; set; }
    }

    public class AuthenticateResponse
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsAuthenticated { get; set; }
        public string UserID { get; set; }
        public string Identity { get; set; }
        public string Name { get; set; }
        public global::System.Collections.Generic.IEnumerable<string> GroupIdentities { get; set; }
        public string EmailAddress { get; set; }
        public string ServerSessionID { get; set; }
        public string SessionID { get; set; }
    }
}
