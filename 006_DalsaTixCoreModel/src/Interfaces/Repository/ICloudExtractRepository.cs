using DalsaTix.Core.Model.CloudExtract;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Exposes all methods necessary to generate and validate the licenses being used for the cloud extraction service.
    /// </summary>
    public interface ICloudExtractRepository
    {
        /// <summary>
        /// Generates a secret for the customerLicenseData
        /// </summary>
        /// <param name="customerLicenseData">Licnese data for which the secret has to be generated</param>
        /// <returns>A secret value which is used by a customer to call addClientImage web method with his/her request</returns>
        string GenerateSecret(CustomerLicenseData customerLicenseData);

        /// <summary>
        /// Deletes a secret
        /// </summary>
        /// <param name="licenseSerialNumber">Serial number whose secret has to be deleted</param>
        void DeleteSecret(string licenseSerialNumber);

        /// <summary>
        /// Retrieves the customer license data associated with a license serial number
        /// </summary>
        /// <param name="licenseSerialNumber">Licensed serial number</param>
        /// <param name="ignoreError">Determines whether to throw error on validation falilure or not. This param was added for CE 3.0 backward compatibility.</param>
        /// <returns>Whether the secret is valid or not</returns>
        CustomerLicenseData GetCustomerLicenseData(string licenseSerialNumber, bool ignoreError);

        /// <summary>
        /// Tells if a licenseSerialNumber is present or not
        /// </summary>
        /// <param name="licenseSerialNumber">Secret to be validated</param>
        /// <returns>A bool dependent on whether the licSerialNumber is present or not</returns>
        bool DoesLicenseSerialNumberExist(string licenseSerialNumber);

        /// <summary>
        /// Updates the time stamp
        /// </summary>
        /// <param name="serialNumber">The serial number</param>
        void UpdateLastAccessedTime(string serialNumber);
        /// <summary>
        /// Updates the machine id
        /// </summary>
        /// <param name="serialNumber">The serialnumber to be updated with</param>
        /// <param name="machineId">Machine id of the requesting machine</param>
        void UpdateMachineId(string serialNumber, string machineId);
        /// <summary>
        /// Records the serial number and the document name into the cloud extract log table.
        /// </summary>
        /// <param name="serialNumber">The serial number</param>
        /// <param name="documentTypeName">Name of the document type associated with the request</param>
        void RecordToLog(string serialNumber, string documentTypeName);
    }
}
