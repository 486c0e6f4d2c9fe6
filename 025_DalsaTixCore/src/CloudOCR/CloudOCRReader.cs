using System;
using System.Transactions;

using DalsaTix.Common.Database;
using DalsaTix.Core.Model.CloudOCR;
using DalsaTix.Core.Model.Factories;

namespace DalsaTix.Core.CloudOCR
{
    /// <summary>
    /// Cloud OCR reader class
    /// </summary>
    public class CloudOCRReader
    {
        /// <summary>
        /// Gets the license volume for an API key.
        /// </summary>
        /// <param name="apiKey"></param>
        /// <returns></returns>
        public LicenseVolume GetLicenseVolume(string apiKey)
        {
            LicenseVolume licenseKey = null;

            // Suppress runs the read outside any ambient transaction, so the caller's transaction
            // does not enlist or lock it.
            using (TransactionScope Scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                licenseKey = RepositoryFactory.CreateCloudOCRRepository().GetLicenseVolume(apiKey);

                // Complete is still called so the scope ends normally; with Suppress nothing is
                // committed.
                Scope.Complete();
            }

            return licenseKey;
        }

        public void ValidateAPIKeyAndExpiryDate(string apiKey,bool validateProductionValue)
        {
            using (TransactionScope Scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // This method returns nothing; an invalid or expired key is reported only by the
                // repository throwing.
                RepositoryFactory.CreateCloudOCRRepository().ValidateAPIKeyAndExpiryDate(apiKey, validateProductionValue);
                Scope.Complete();
            }
        }

        public void ValidateSystemAdminAPIKey(string adminAPIKey)
        {
            using (TransactionScope Scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateCloudOCRRepository().ValidateSystemAdminAPIKey(adminAPIKey);
                Scope.Complete();
            }
        }

        /// <summary>
        /// Gets the customer license details for an API key.
        /// </summary>
        /// <param name="apiKey"></param>
        /// <returns></returns>
        public CustomerLicenseDetails GetCustomerLicenseDetails(string apiKey)
        {
            CustomerLicenseDetails licenseKey = null;

            using (TransactionScope Scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                licenseKey = RepositoryFactory.CreateCloudOCRRepository().GetCustomerLicenseDetails(apiKey);
                Scope.Complete();
            }
            return licenseKey;
        }

        /// <summary>
        /// Gets the API keys for customer based on the customer id
        /// </summary>
        /// <param name="customerId"></param>
        /// <returns></returns>
        public CustomerLicenseDetailsCollection GetAPIKeysForCustomer(string customerId)
        {
            CustomerLicenseDetailsCollection licenses = null;

            using (TransactionScope Scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                licenses = RepositoryFactory.CreateCloudOCRRepository().GetAPIKeysForCustomer(customerId);
                Scope.Complete();
            }
            return licenses;
        }

        /// <summary>
        /// Gets the page count for a customer with in the time range for a given api key.
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="apiKey"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public int GetPageCount(string customerId, string apiKey, DateTime? startDate, DateTime? endDate)
        {
            int pageCount = 0;
            using (TransactionScope Scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Null start or end dates are passed through to the repository unchanged.
                pageCount = RepositoryFactory.CreateCloudOCRRepository().GetPageCount(customerId, apiKey, startDate, endDate);
                Scope.Complete();
            }

            return pageCount;
        }
    }
}
