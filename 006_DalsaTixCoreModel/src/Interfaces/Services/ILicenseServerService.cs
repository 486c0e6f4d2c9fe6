using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services {
    /// <summary>
    /// License Server Service Interface
    /// </summary>
    [ServiceContract]
    public interface ILicenseServerService {
        /// <summary>
        /// Set the license name.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="licenseId">The license id.</param>
        /// <param name="name">The name.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetLicenseName(string sessionId, int licenseId, string name);

        /// <summary>
        /// Wrapper service method for requesting a feature license release.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="host">The host.</param>
        /// <param name="debugName">The debug name for the client.</param>
        /// <param name="licenseId">The license identifier.</param>
        /// <param name="licenseServerKey">The license server key.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReleaseFeatureLicense(string sessionId, string host, string debugName, int licenseId, long licenseServerKey);

        /// <summary>
        /// Wrapper service method for requesting that the soft lock allowed is increased by 30 minutes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="host">The host.</param>
        /// <param name="debugName">The debug name for the client.</param>
        /// <param name="licenseServerKey">The license server key.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void Ping(string sessionId, string host, string debugName, long licenseServerKey);

        /// <summary>
        /// Wrapper service method for releasing a unit to be used.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="host">The host.</param>
        /// <param name="debugName">The debug name for the client.</param>
        /// <param name="licenseServerKey">The license server key.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ClientDispose(string sessionId, string host, string debugName, long licenseServerKey);

        /// <summary>
        /// Wrapper service method for requesting a feature license.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="host">The host.</param>
        /// <param name="debugName">The debug name for the client.</param>
        /// <param name="licenseId">The license identifier.</param>
        /// <param name="challenge">The random number passed back to the client to sign with it's private key within the license library.</param>
        /// <param name="licenseServerKey">The license server key.</param>
        /// <returns>The license result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LicenseServerDetails RequestFeatureLicense(string sessionId, string host, string debugName, int licenseId, int challenge, long licenseServerKey);

        /// <summary>
        /// Request a number of shared licenses.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="host">The host.</param>
        /// <param name="debugName">The debug name for the client.</param>
        /// <param name="licenseId">The license id.</param>
        /// <param name="unitsRequested">The number of units requested.</param>
        /// <param name="challenge">The random number passed back to the client to sign with their private key within the license library.</param>
        /// <param name="licenseServerKey">The license server key.</param>
        /// <returns>License result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SharedLicenseDetails RequestSharedFeatureLicenses(string sessionId, string host, string debugName, int licenseId, long unitsRequested, int challenge, long licenseServerKey);

        /// <summary>
        /// Request to use a volume license, and stores the volume license consumption data cached in Shared Services database.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="host">The host.</param>
        /// <param name="debugName">The debug name for the client.</param>
        /// <param name="licenseId">The license id.</param>
        /// <param name="units">The number of units needed for the volume license.</param>
        /// <param name="challenge">The random number passed back to the client to sign with their private key within the license library.</param>
        /// <param name="licenseServerKey">The license server key.</param>
        /// <param name="transactionId">The transaction id used for a runtime process instance.</param>
        /// <param name="cachedVolumeData">The cached volume data for the host.</param>
        /// <returns>The volume license result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VolumeLicenseRolloverDetails UseVolumeLicenseWithRollover(string sessionId, string host, string debugName, int licenseId, long units, int challenge, long licenseServerKey, long transactionId, string cachedVolumeData);

        /// <summary>
        /// Retrieve the license server details.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checkServerAvailability">Whether to check the servers availability.</param>
        /// <returns>The license server details.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LicenseServerInfo GetServerInfo(string sessionId, bool checkServerAvailability);

        /// <summary>
        /// Get License Server Information
        /// </summary>
        /// <param name="sessionId">The user session identity.</param>
        /// <param name="checkServerAvailability">if set to <c>true</c> [check server availability].</param>
        /// <param name="getExpiredLicenses">if set to <c>true</c> [get expired licenses].</param>
        /// <returns>License Server Information</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LicenseServerInfo GetServerInfo2(string sessionId, bool checkServerAvailability, bool getExpiredLicenses = false);

        /// <summary>
        /// System task to run license monitoring, restore license server licenses if TMP files exist from DataFileProcessor located in Libraries\Security, and validates Soft Locks.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RunLicenseMonitoringSystemTask(string sessionId);
    }
}
