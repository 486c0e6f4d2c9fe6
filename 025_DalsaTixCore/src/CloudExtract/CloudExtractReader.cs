using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.CloudExtract;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Factories;

namespace DalsaTix.Core.CloudExtract
{
    /// <summary>
    /// Reader class will do the necessary database logic read for capture and cloud extract event.
    /// </summary>
    public class CloudExtractReader
    {
        /// <summary>
        /// This method will get the customer license data for the license serial number
        /// </summary>
        /// <param name="licenseSerialNumber">license serial number</param>
        /// <param name="ignoreError">ignore error</param>
        /// <returns>CustomerLicenseData</returns>
        public CustomerLicenseData GetCustomerLicenseData(string licenseSerialNumber, bool ignoreError)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("licenseSerialNumber", licenseSerialNumber);

            CustomerLicenseData customerLicenseData = null;

            Model.Interfaces.Repository.ICloudExtractRepository cloudExtractRepository = RepositoryFactory.CreateCloudExtractRepository();

            // The read is suppressed from any surrounding transaction, so it neither joins nor
            // holds locks for a caller's transaction.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // With ignoreError set, the repository decides how a missing serial number is
                // reported, so the result may be null.
                customerLicenseData = cloudExtractRepository.GetCustomerLicenseData(licenseSerialNumber, ignoreError);
                transactionScope.Complete();
            }

            return customerLicenseData;
        }

        /// <summary>
        /// This method will check if the license serial number is present in the database or not.
        /// </summary>
        /// <param name="licenseSerialNumber">license serial number</param>
        /// <returns>returns bool value of license serial number exist or not</returns>
        public bool DoesLicenseSerialNumberExist(string licenseSerialNumber)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("licenseSerialNumber", licenseSerialNumber);

            bool doesLicenseSerialNumberExist = false;

            Model.Interfaces.Repository.ICloudExtractRepository cloudExtractRepository = RepositoryFactory.CreateCloudExtractRepository();

            // Like the license data read, the existence check runs outside any surrounding
            // transaction.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                doesLicenseSerialNumberExist = cloudExtractRepository.DoesLicenseSerialNumberExist(licenseSerialNumber);
                transactionScope.Complete();
            }

            return doesLicenseSerialNumberExist;
        }

        /// <summary>
        /// This method will get the document types basic details (Reads data from Configuration Database)
        /// </summary>
        /// <param name="advancedPremium">indicates premium document types extraction is allowed or not</param>
        /// <returns>DocumentTypeInfoCollection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This must be a method not a property.")]
        public DocumentTypeInfoCollection GetDocumentTypesAndFields(bool advancedPremium)
        {
            // Unlike the other reads, this one does not suppress the surrounding transaction.
            DocumentTypeInfoCollection documentTypeInfoCollection = null;

            try
            {
                CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();

                // Get the document types in the standard category.
                documentTypeInfoCollection = captureConfigurationReader.GetDocumentTypeAndFieldInfo(new CategoryIdentity { Id = "255F970A8320498B9B8EED08B316F01A" }, advancedPremium);

                // Fall back to the premium classification group when the standard category has no document types.
                if (!documentTypeInfoCollection.Any())
                {
                    ClassificationGroupIdentity classificationGroupIdentity = new ClassificationGroupIdentity();

                    classificationGroupIdentity.Id = "1A95D1439EC27A37086BFD14DC6BCF06";

                    documentTypeInfoCollection = captureConfigurationReader.GetDocumentTypeAndFieldInfo(classificationGroupIdentity, advancedPremium);
                }
            }
            catch (System.Data.Common.DbException dbException)
            {
                // Database errors come back as a generic system error; other exceptions are not
                // wrapped.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GenericSystemError, dbException);
            }

            return documentTypeInfoCollection;
        }
    }
}
