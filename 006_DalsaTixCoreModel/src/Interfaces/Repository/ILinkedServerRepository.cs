using DalsaTix.Core.Model.LinkedServers;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Encapsulated Repository Interface to encapsulate persistence mechanism
    /// </summary>
    public interface ILinkedServerRepository
    {
        /// <summary>
        /// Add Single Linked Server Record to the Installation, Returns Identity of added Linked Server
        /// </summary>
        /// <param name="linkedServer"></param>
        /// <returns></returns>
        LinkedServerIdentity AddLinkedServer(LinkedServer linkedServer);

        /// <summary>
        /// Returns identities only; the full settings, including stored passwords, come from
        /// GetLinkedServersSettings or GetLinkedServer.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this is fine")]
        LinkedServerIdentityCollection GetLinkedServers();

        /// <summary>
        /// Takes the current security key so that stored linked server passwords can be decrypted
        /// while the settings are read.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok")]
        LinkedServerCollection GetLinkedServersSettings(string oldSecurityKey);

        /// <summary>
        /// Update the password in Linked servers table with new encryption key
        /// </summary>
        /// <param name="oldSecurityKey"></param>
        /// <param name="newSecurityKey"></param>
        void EncryptLinkedServersPassword(string oldSecurityKey, string newSecurityKey);

        /// <summary>
        /// Updates the Linked Server settings.
        /// </summary>
        /// <param name="linkedServer"></param>
        void UpdateLinkedServer(LinkedServer linkedServer);

        /// <summary>
        /// Deletes the Linked Server record.
        /// </summary>
        /// <param name="linkedServerIdentity"></param>
        void DeleteLinkedServer(LinkedServerIdentity linkedServerIdentity);

        /// <summary>
        /// With raiseError left at true, an unknown identity raises an error; passing false lets
        /// the caller handle a missing server itself.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        LinkedServer GetLinkedServer(LinkedServerIdentity linkedServerIdentity, bool raiseError = true);

        /// <summary>
        /// This method returns a server that has properties HandlesReportData and EnabledForDiagDataSync set to true.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "needed")]
        LinkedServer GetLinkedServerForSendingReportData();
    }
}
