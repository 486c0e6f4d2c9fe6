/*
 * Carries what the license validator reads: whether the check is for a logout, whether it is for a
 * local client, and which server session it concerns.
 */
namespace Galtarix.DORDALIX.Services.Implementation.ThinClient
{
    internal class ThinClientInfo
    {
        /// <summary>
        /// Sets LocalClient to false, so the validator never looks at the empty session ID.
        /// </summary>
        public ThinClientInfo(bool logout)
        {
            this.LogOut = logout;
            this.LocalClient = false;
            this.ServerSessionID = string.Empty;
        }

        public ThinClientInfo(bool localClient, string serverSessionId, bool logout)
        {
            this.LogOut = logout;
            this.LocalClient = localClient;
            this.ServerSessionID = serverSessionId;
        }
        public bool LogOut { get; set; }
        public bool LocalClient { get; set; }
        public string ServerSessionID { get; set; }
    }
}
