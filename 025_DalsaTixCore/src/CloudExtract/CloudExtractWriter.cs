using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.CloudExtract;
using DalsaTix.Core.Model.Factories;
using System.Transactions;

namespace DalsaTix.Core.CloudExtract
{
    /// <summary>
    /// Writer class will do the necessary database logic write for capture and cloud extract event.
    /// </summary>
    public class CloudExtractWriter
    {
        /// <summary>
        /// This method will generate secret to store in database. This method will do both insert and update secret call.
        /// </summary>
        /// <param name="customerLicenseData">customer license data object</param>
        /// <returns>client secret</returns>
        public string GenerateSecret(CustomerLicenseData customerLicenseData)
        {
            // The result is the secret the repository returns; the empty string is only a starting
            // value.
            string clientSecret = string.Empty;

            ArgumentValidator.ValidateForNotNull("customerLicenseData", customerLicenseData);

            Model.Interfaces.Repository.ICloudExtractRepository cloudExtractRepository = RepositoryFactory.CreateCloudExtractRepository();

            // Required joins a surrounding transaction, so the insert or update commits only when
            // that outer scope commits.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                clientSecret = cloudExtractRepository.GenerateSecret(customerLicenseData);
                transactionScope.Complete();
            }

            return clientSecret;
        }

        /// <summary>
        /// This method will delete the secret from database using license serial number.
        /// </summary>
        /// <param name="licenseSerialNumber">license serial number</param>
        public void DeleteSecret(string licenseSerialNumber)
        {
            // The serial number is not checked here, so null or empty is passed on to the
            // repository.
            Model.Interfaces.Repository.ICloudExtractRepository cloudExtractRepository = RepositoryFactory.CreateCloudExtractRepository();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                cloudExtractRepository.DeleteSecret(licenseSerialNumber);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method will update the machine id in the database
        /// </summary>
        /// <param name="serialNumber">licence serial number</param>
        /// <param name="machineId">machine id</param>
        public void UpdateMachineId(string serialNumber, string machineId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("serialNumber", serialNumber);

            Model.Interfaces.Repository.ICloudExtractRepository cloudExtractRepository = RepositoryFactory.CreateCloudExtractRepository();

            // Only the serial number is checked; a null or empty machineId is written as given.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                cloudExtractRepository.UpdateMachineId(serialNumber, machineId);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method will update the last access time in the database
        /// </summary>
        /// <param name="serialNumber">licence serial number</param>
        public void UpdateLastAccessedTime(string serialNumber)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("serialNumber", serialNumber);

            Model.Interfaces.Repository.ICloudExtractRepository cloudExtractRepository = RepositoryFactory.CreateCloudExtractRepository();

            // Because it runs in a Required scope, a surrounding transaction that rolls back also
            // undoes the access-time update.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                cloudExtractRepository.UpdateLastAccessedTime(serialNumber);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method will record the usage ie.. how many times this serial number is used for that document type.
        /// </summary>
        /// <param name="serialNumber">licence serial number</param>
        /// <param name="documentTypeName">document type name</param>
        public void RecordToLog(string serialNumber, string documentTypeName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("serialNumber", serialNumber);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeName", documentTypeName);

            Model.Interfaces.Repository.ICloudExtractRepository cloudExtractRepository = RepositoryFactory.CreateCloudExtractRepository();

            // Each call writes one usage entry for this serial number and document type, inside
            // the caller's transaction if there is one.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                cloudExtractRepository.RecordToLog(serialNumber, documentTypeName);
                transactionScope.Complete();
            }
        }
    }
}
