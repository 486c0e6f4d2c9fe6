using System.ServiceModel;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services {
    /// <summary>
    /// License Client Service Interface
    /// </summary>
    [ServiceContract]
    public interface ILicenseClientService {
        /// <summary>
        /// Wrapper service method for getting license statistics.
        /// </summary>
        /// <param name="apiKeyValue">The api key to authorize with.</param>
        /// <returns>The license statistics.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LicenseStatistics GetLicenseStatisticsForREST(string apiKeyValue);

        /// <summary>
        /// Wrapper service method for checking for a system license, and ensures the clients Machine Key is associated to this license.
        /// </summary>
        /// <param name="apiKeyValue">The api key to authorize with.</param>
        /// <param name="licenseId">The license identifier.</param>
        /// <param name="challenge">The random number passed back to the client to sign with their private key within the license library.</param>
        /// <returns>The license information result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LicenseResult CheckSystemLicense(string apiKeyValue, int licenseId, int challenge);

        /// <summary>
        /// Wrapper service method for setting the license unit name for a specific license id
        /// </summary>
        /// <param name="apiKeyValue">The api key to authorize with.</param>
        /// <param name="licenseId">The license Id</param>
        /// <param name="name">The unit name to use for the license Id</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetLicenseName(string apiKeyValue, int licenseId, string name);

        /// <summary>
        /// Wrapper service method for requesting a unique station license.
        /// </summary>
        /// <param name="licenseAPIKey">The api key to authorize against.</param>
        /// <param name="licenseId">The license identifier.</param>
        /// <param name="numberOfLicenseRequested">Number of licenses requested.</param>
        /// <param name="challenge">The random number passed back to the client to sign with their private key within the license library.</param>
        /// <returns>The license request result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StationLicenseInfo RequestStationLicense(string licenseAPIKey, int licenseId, long numberOfLicenseRequested, int challenge);

        /// <summary>
        /// Wrapper service method for requesting a volume license.
        /// </summary>
        /// <param name="apiKeyValue">The api key to authorize with.</param>
        /// <param name="licenseId">The license identifier.</param>
        /// <param name="numberOfLicenseRequested">The number of volume licenses requested.</param>
        /// <param name="challenge">The random number passed back to the client to sign with their private key within the license library.</param>
        /// <returns>The volume license request result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VolumeLicenseInfo RequestVolumeLicense(string apiKeyValue, int licenseId, long numberOfLicenseRequested, int challenge);
    }
}
