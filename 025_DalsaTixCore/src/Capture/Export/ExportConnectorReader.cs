/*
 * Reads export connectors, their configuration and their document-type and mapping links for
 * processes, each method forwarding to a newly created export connector repository. Every call
 * first passes its arguments to ArgumentValidator, then opens a TransactionScope from
 * TransactionFactory requested with TransactionScopeOption.Suppress. It then asks the repository,
 * calls Complete and returns what the repository gave. No state is kept between calls, so the
 * methods can be called in any order; only the configuration method reshapes its result, turning
 * the configuration collection into an XML string.
 */
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Capture.Export
{
    /// <summary>
    /// The export connectors reader.
    /// </summary>
    public class ExportConnectorReader
    {
        /// <summary>
        /// Get the export connectors.
        /// </summary>
        /// <returns>ExportConnectorSummaryCollection</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It is Ok")]
        public ExportConnectorSummaryCollection GetExportConnectors()
        {
            ExportConnectorSummaryCollection result = new ExportConnectorSummaryCollection();
            // The scope is requested with Suppress; if the repository throws, Complete is skipped,
            // but the using block still disposes the scope.
            using (TransactionScope readTran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository's collection replaces the empty one built above, so the caller
                // gets exactly what the repository returns, not that empty instance.
                result = RepositoryFactory.CreateExportConnectorRepository().GetExportConnectors();
                readTran.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the export connector.
        /// </summary>
        /// <param name="exportConnectorIdentity">The export connector identity.</param>
        /// <returns>ExportConnector</returns>
        public ExportConnector GetExportConnector(ExportConnectorIdentity exportConnectorIdentity)
        {
            ArgumentValidator.ValidateForNotNull("exportConnectorIdentity", exportConnectorIdentity);

            // The repository's answer is returned unchanged; nothing here turns a connector that
            // was not found into an error.
            ExportConnector result = null;
            using (TransactionScope readTran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateExportConnectorRepository().GetExportConnector(exportConnectorIdentity);
                readTran.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the export connector mappings
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>DocumentTypeIdentityCollection</returns>
        public DocumentTypeIdentityCollection GetExportConnectorDocTypeMappings(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            DocumentTypeIdentityCollection result = new DocumentTypeIdentityCollection();
            using (TransactionScope readTran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateExportConnectorRepository().GetExportConnectorDocTypeMappings(processIdentity);
                readTran.Complete();
            }
            
            return result;
        }

        /// <summary>
        /// Gets the export connector mappings.
        /// </summary>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>ExportConnectorMappingCollection</returns>
        public ExportConnectorMappingCollection GetExportConnectorMappings(DocumentTypeIdentity documentTypeIdentity, ProcessIdentity processIdentity)
        {
            // Both identities are checked, in this order, before the repository call; the overload
            // below that takes an ExportConnectorIdentity selects mappings by connector instead.
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ExportConnectorMappingCollection result = new ExportConnectorMappingCollection();
            using (TransactionScope readTran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateExportConnectorRepository().GetExportConnectorMappings(documentTypeIdentity, processIdentity);
                readTran.Complete();
            }

            return result;
        }

        /// <summary>
        /// Configure connector
        /// </summary>
        /// <param name="connector">Connector identity</param>        
        /// <returns>Configure string</returns>
        public string ExportConnectorConfiguration(ExportConnectorIdentity connector)
        {
            ArgumentValidator.ValidateForNotNull("connector", connector);

            using (TransactionScope readTran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The configuration entries are read inside the scope; XmlConverter then turns the
                // whole collection into one string.
                ExportConnectorConfigurationCollection result = RepositoryFactory.CreateExportConnectorRepository().ExportConnectorConfiguration(connector);
                readTran.Complete();

                // Returning from inside the using block still disposes the scope, but only after
                // ConvertToXml has finished, so a conversion failure surfaces after Complete was
                // already called.
                return XmlConverter.ConvertToXml(result);
            }
        }

        /// <summary>
        /// Gets the export connector mappings.
        /// </summary>
        /// <param name="connector">The connector.</param>
        /// <returns>ExportConnectorMappingCollection</returns>
        public ExportConnectorMappingCollection GetExportConnectorMappings(ExportConnectorIdentity connector)
        {            
            ArgumentValidator.ValidateForNotNull("connector", connector);

            // Unlike the other overload, result starts as null rather than an empty collection;
            // this makes no difference here because the repository call always runs.
            ExportConnectorMappingCollection result = null;
            using (TransactionScope readTran = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                result = RepositoryFactory.CreateExportConnectorRepository().GetExportConnectorMappings(connector);
                readTran.Complete();
            }

            return result;
        }
    }
}
