namespace Agility.Sdk.Model.Interfaces.Services
{
    using Agility.Sdk.Model.License;
    using DalsaTix.Integration.Common.ErrorHandling;
    using System.ServiceModel;

    /// <summary>
    /// the license server service
    /// </summary>
    [ServiceContract(Name = "ILicenseServerService", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public interface ILicenseServerService
    {
        /// <summary>
        /// Sets the license client's name
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="licenseId">the license id</param>
        /// <param name="name">the license client name</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetLicenseName(string sessionId, int licenseId, string name);

        /// <summary>
        /// Releases a feature license.
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="host">the host id</param>
        /// <param name="debugName">the debug name</param>
        /// <param name="licenseId">the license id</param>
        /// <param name="licenseServerKey">the license server key</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ReleaseFeatureLicense(string sessionId, string host, string debugName, int licenseId, long licenseServerKey);

        /// <summary>
        /// Pings this license
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="host">the host i.e. the license id</param>
        /// <param name="debugName">the debug name</param>
        /// <param name="licenseServerKey">the license server key</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void Ping(string sessionId, string host, string debugName, long licenseServerKey);

        /// <summary>
        /// Disposes of this license on the client
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="host">the host i.e. the license id</param>
        /// <param name="debugName">the debug name</param>
        /// <param name="licenseServerKey">the license server key</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ClientDispose(string sessionId, string host, string debugName, long licenseServerKey);

        /// <summary>
        /// Request a feature license
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="host">the host id</param>
        /// <param name="debugName">the debug name</param>
        /// <param name="licenseId">the license id</param>
        /// <param name="challenge">the challenge</param>
        /// <param name="licenseServerKey">this license server's key</param>
        /// <returns>the license server details</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LicenseServerDetails RequestFeatureLicense(string sessionId, string host, string debugName, int licenseId, int challenge, long licenseServerKey);

        /// <summary>
        /// Requests a shared feature license
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="host">the host id</param>
        /// <param name="debugName">the debug name</param>
        /// <param name="licenseId">the license id</param>
        /// <param name="unitsRequested">the units requested</param>
        /// <param name="challenge">the challenge</param>
        /// <param name="licenseServerKey">the license server key</param>
        /// <returns>the license server details</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SharedLicenseDetails RequestSharedFeatureLicenses(string sessionId, string host, string debugName, int licenseId, long unitsRequested, int challenge, long licenseServerKey);

        /// <summary>
        /// Uses a volume license
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="host">the host id</param>
        /// <param name="debugName">the debug name</param>
        /// <param name="licenseId">the license id</param>
        /// <param name="units">the units</param>
        /// <param name="challenge">the challenge</param>
        /// <param name="licenseServerKey">the license server key</param>
        /// <param name="transactionId">the transaction id</param>
        /// <param name="cachedVolumeData">the cached volume data</param>
        /// <returns>the license server details</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VolumeLicenseRolloverDetails UseVolumeLicenseWithRollover(string sessionId, string host, string debugName, int licenseId, long units, int challenge, long licenseServerKey, long transactionId, string cachedVolumeData);

        /// <summary>
        /// Gets the Server License Info.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checkServerAvailability">Whether to check for license server redirection.</param>
        /// <returns>The server information.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LicenseServerInfo GetServerInfo(string sessionId, bool checkServerAvailability);

        /// <summary>
        /// Gets the Server License Info.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checkServerAvailability">Whether to check for license server redirection.</param>
        /// <param name="getExpiredLicenses">Should expired licenses be returned.</param>
        /// <returns>The server information.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LicenseServerInfo GetServerInfo2(string sessionId, bool checkServerAvailability, bool getExpiredLicenses = false);
    }
}
