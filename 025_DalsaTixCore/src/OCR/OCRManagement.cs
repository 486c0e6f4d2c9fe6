/*
 * Wraps the OCR repository in transaction scopes: OCRReader reads providers with the Suppress
 * option, and OCRWriter adds, updates and deletes them with the Required option. Each method
 * creates a fresh repository from RepositoryFactory and calls Complete only after the repository
 * call returns, so an exception leaves the scope uncompleted.
 */
using System.Xml.XPath;
using System.Transactions;

using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.OCR;

namespace DalsaTix.Core.OCR
{
    public class OCRReader
    {
        public OCRProvider GetOCRProvider(OCRProviderIdentity providerIdentity)
        {
            OCRProvider result = null;
            // Suppress runs the read outside any ambient transaction, so it neither joins nor is
            // rolled back with a caller's transaction.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateOCRRepository().GetOCRProvider(providerIdentity);
                scope.Complete();
            }

            return result;
        }

        public OCRProviderCollection GetOCRProviders()
        {
            OCRProviderCollection result = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateOCRRepository().GetOCRProviders();
                scope.Complete();
            }

            return result;
        }
    }

    public class OCRWriter
    {
        public void AddOCRProvider(OCRProvider OCRProvider)
        {
            // Required joins the caller's ambient transaction if there is one, so the write
            // commits only when that outer scope completes as well.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateOCRRepository().AddOCRProvider(OCRProvider);
                scope.Complete();
            }
        }

        public void UpdateOCRProvider(OCRProvider OCRProvider)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateOCRRepository().UpdateOCRProvider(OCRProvider);
                scope.Complete();
            }
        }

        public void DeleteOCRProvider(OCRProviderIdentity providerIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateOCRRepository().DeleteOCRProvider(providerIdentity);
                scope.Complete();
            }
        }
    }
}
