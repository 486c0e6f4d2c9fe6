/*
 * Forwards export-connector operations from SDK callers to the Core export services, opening a new
 * Core channel for every call. Each method turns the SDK model objects it receives into Core
 * models with ConvertToCoreModel, calls the Core proxy, and fills a fresh SDK result through
 * ConvertFromCoreModel. Most methods first check their arguments with ArgumentValidator. Any
 * exception is rethrown as the value returned by ExceptionHandler.ProcessExceptionAsFault. The
 * numbered ExecuteExportConnector overloads call one another in order, each adding defaults for
 * the parameters it lacks, until ExecuteExportConnector6 builds the Core input;
 * ExecuteExportConnector7 takes a ready-made input instead. No state is kept between calls.
 */
using DalsaTix.Common.CustomAttributes;
using System;
using System.Linq;
using System.ServiceModel.Activation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Capture.Export;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Processes;
using DalsaTix.Common.ErrorHandling;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;

namespace Agility.Sdk.Services
{
	/// <summary>
	/// With WCF's Allowed mode the service can be hosted whether or not ASP.NET compatibility is
	/// switched on.
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class ExportConnectorService : DefaultSdkServiceBehavior, IExportConnectorService
    {
        #region Execute Export Connector
        /// <summary>
        /// The simplest entry point: the caller passes no job activity, so this method creates an
        /// empty one and starts the overload chain. For example, ExecuteExportConnector(s, d, f, p)
        /// reaches ExecuteExportConnector6 with takePageImageFromRendition false,
        /// pageRenditionNumber 0, exportOrder 0, exportSourceDocument false, exportPageImage true,
        /// markCompleted true and includeAnnotations 0.
        /// </summary>
        public ExportConnectorResult ExecuteExportConnector(string sessionId, string documentId, string folderId, ProcessIdentity processIdentity)
        {
            ExportConnectorResult result = new ExportConnectorResult();

            try
            {
                // ExecuteExportConnector6 repeats this check, but checking here rejects a null
                // identity before any other work is done.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                // ExecuteExportConnector6 rejects a null jobActivityIdentity, so a new instance
                // lets calls that have no job activity get through that check.
                JobActivityIdentity jobActivityIdentity = new JobActivityIdentity();

                // A fault that ExecuteExportConnector6 has already thrown also passes through the
                // catch below.
                result = ExecuteExportConnector2(sessionId, documentId, folderId, processIdentity, jobActivityIdentity);
            }
            catch (Exception ex)
            {
                // Passing true as the second argument matches every other catch in this class.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Adds the defaults takePageImageFromRendition = false and pageRenditionNumber = 0. This
        /// overload has no try/catch of its own; errors surface as faults from
        /// ExecuteExportConnector6.
        /// </summary>
        public ExportConnectorResult ExecuteExportConnector2(string sessionId, string documentId, string folderId, ProcessIdentity processIdentity, JobActivityIdentity jobActivityIdentity)
        {
            return ExecuteExportConnector3(sessionId, documentId, folderId, processIdentity, jobActivityIdentity, false, 0);
        }

        /// <summary>
        /// Adds the defaults exportOrder = 0, exportSourceDocument = false and exportPageImage =
        /// true, so by default page images are exported and the source document is not.
        /// </summary>
        public ExportConnectorResult ExecuteExportConnector3(string sessionId, string documentId, string folderId, ProcessIdentity processIdentity, JobActivityIdentity jobActivityIdentity, bool takePageImageFromRendition, short pageRenditionNumber)
        {
            return ExecuteExportConnector4(sessionId, documentId, folderId, processIdentity, jobActivityIdentity, takePageImageFromRendition, pageRenditionNumber, 0, false, true);
        }

        /// <summary>
        /// Adds the default markCompleted = true.
        /// </summary>
        public ExportConnectorResult ExecuteExportConnector4(string sessionId, string documentId, string folderId, ProcessIdentity processIdentity, JobActivityIdentity jobActivityIdentity, bool takePageImageFromRendition, short pageRenditionNumber, short exportOrder, bool exportSourceDocument, bool exportPageImage)
        {
            return ExecuteExportConnector5(sessionId, documentId, folderId, processIdentity, jobActivityIdentity, takePageImageFromRendition, pageRenditionNumber, exportOrder, exportSourceDocument, exportPageImage, true);
        }

        /// <summary>
        /// Adds the default includeAnnotations = 0, which completes the full set of parameters for
        /// ExecuteExportConnector6.
        /// </summary>
        public ExportConnectorResult ExecuteExportConnector5(string sessionId, string documentId, string folderId, ProcessIdentity processIdentity, JobActivityIdentity jobActivityIdentity, bool takePageImageFromRendition, short pageRenditionNumber, short exportOrder, bool exportSourceDocument, bool exportPageImage, bool markCompleted)
        {
            return ExecuteExportConnector6(sessionId, documentId, folderId, processIdentity, jobActivityIdentity, takePageImageFromRendition, pageRenditionNumber, exportOrder, exportSourceDocument, exportPageImage, markCompleted, 0);
        }

        /// <summary>
        /// The end of the overload chain. It packs the individual arguments into an
        /// ExportConnectorInput, sends that to the Core export integration service, and converts
        /// the Core result back into the SDK type.
        /// </summary>
        public ExportConnectorResult ExecuteExportConnector6(string sessionId, string documentId, string folderId, ProcessIdentity processIdentity, JobActivityIdentity jobActivityIdentity, bool takePageImageFromRendition, short pageRenditionNumber, short exportOrder, bool exportSourceDocument, bool exportPageImage, bool markCompleted, short includeAnnotations)
        {
            // The result is created before the try block. It is only filled when the Core call
            // returns, because any exception leaves the method through the catch.
            ExportConnectorResult result = new ExportConnectorResult();

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // Callers that use this overload directly must supply a job activity; only
                // ExecuteExportConnector creates a default one.
                ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

                // call Core
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreExportIntegrationServiceChannelFactory())
                {
                    // The channel comes from a factory that the using block disposes when the call
                    // ends, so no proxy is kept between requests.
                    DalsaTix.Core.Model.Interfaces.Services.IExportIntegrationService proxy = channelFactory.CreateChannel();

                    // The input is built in the SDK model and converted to the Core model only
                    // when the call is made, on the line below.
                    ExportConnectorInput exportConnectorInput = new ExportConnectorInput
                    {
                        DocumentId = documentId,
                        FolderId = folderId,
                        ProcessIdentity = processIdentity,
                        JobActivityIdentity = jobActivityIdentity,
                        TakePageImageFromRendition = takePageImageFromRendition,
                        PageRenditionNumber = pageRenditionNumber,
                        ExportOrder = exportOrder,
                        ExportSourceDocument = exportSourceDocument,
                        ExportPageImage = exportPageImage,
                        MarkCompleted = markCompleted,
                        IncludeAnnotations = includeAnnotations
                    };
                    // documentId, folderId and sessionId are not checked here; Core receives them
                    // exactly as passed.
                    DalsaTix.Core.Model.Capture.Export.ExportConnectorResult coreResult = proxy.ExecuteExportConnector(sessionId, exportConnectorInput.ConvertToCoreModel());

                    // ConvertFromCoreModel fills the existing result object in place, and that
                    // object is what the method returns.
                    result.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Takes a complete input object, so no defaults are applied. Every flag and number in
        /// exportConnectorInput goes to Core exactly as the caller set it.
        /// </summary>
        public ExportConnectorResult ExecuteExportConnector7(string sessionId, ExportConnectorInput exportConnectorInput)
        {
            ExportConnectorResult result = new ExportConnectorResult();

            try
            {
                // The container is checked first because the two checks below read its properties,
                // and reading them on null would throw before a named validation error could be
                // raised.
                ArgumentValidator.ValidateForNotNull("exportConnectorInput", exportConnectorInput);
                ArgumentValidator.ValidateForNotNull("exportConnectorInput.ProcessIdentity", exportConnectorInput.ProcessIdentity);
                ArgumentValidator.ValidateForNotNull("exportConnectorInput.JobActivityIdentity", exportConnectorInput.JobActivityIdentity);

                // call Core
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreExportIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IExportIntegrationService proxy = channelFactory.CreateChannel();

                    // The same Core operation that ExecuteExportConnector6 uses; only the way the
                    // input is put together differs.
                    DalsaTix.Core.Model.Capture.Export.ExportConnectorResult coreResult = proxy.ExecuteExportConnector(sessionId, exportConnectorInput.ConvertToCoreModel());

                    result.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }
        #endregion

        #region CRUD
        /// <summary>
        /// Retrieves the export connector from core and serializes it into an XML string
        /// </summary>
        public string ExportConnectorConfiguration(string sessionId, ExportConnectorIdentity connector)
        {
            // The return inside the using block means the channel factory is disposed after Core
            // replies and before the XML string reaches the caller.
            try
            {
                ArgumentValidator.ValidateForNotNull("connector", connector);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService proxy = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Capture.Export.ExportConnectorIdentity connectorId = connector.ConvertToCoreModel();
                    // The XML string from Core is passed back unchanged; no parsing or
                    // serialization happens in this method.
                    return proxy.ExportConnectorConfiguration(sessionId, connectorId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Imports export connector xml configuration to Core
        /// </summary>
        public void ImportConnectorConfiguration(string sessionId, string xml, bool? overwrite)
        {
            try
            {
                // Both null and empty XML are rejected before a channel is opened, so Core never
                // receives a blank configuration.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("xml", xml);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService proxy = channelFactory.CreateChannel();
                    // overwrite is nullable and is passed on as is, so what a null value means is
                    // left to Core.
                    proxy.ImportConnectorConfiguration(sessionId, xml, overwrite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Retreives all the export connectors from Core
        /// </summary>
        public ExportConnectorSummaryCollection GetExportConnectors(string sessionId)
        {
            // This method has no argument checks; sessionId goes to Core unchanged.
            ExportConnectorSummaryCollection result = new ExportConnectorSummaryCollection();

            try
            {
                using(CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService proxy = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Export.ExportConnectorSummaryCollection connectors = proxy.GetExportConnectors(sessionId);

                    // If Core returns an empty collection, the caller gets the empty collection
                    // created above after conversion.
                    result.ConvertFromCoreModel(connectors);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Retrieves the export connector from Core, based on the identity passed as a parameter
        /// </summary>
        public ExportConnector GetExportConnector(string sessionId, ExportConnectorIdentity exportConnectorIdentity)
        {
            // Filled by ConvertFromCoreModel once Core returns the connector for the converted
            // identity.
            ExportConnector result = new ExportConnector();

            try
            {
                ArgumentValidator.ValidateForNotNull("exportConnectorIdentity", exportConnectorIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService proxy = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Capture.Export.ExportConnectorIdentity exportConnectorId = exportConnectorIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.Export.ExportConnector exportConnector = proxy.GetExportConnector(sessionId, exportConnectorId);

                    result.ConvertFromCoreModel(exportConnector);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Saves a xport connector into Core
        /// </summary>
        public void AddExportConnector(string sessionId, ExportConnector exportConnector)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("exportConnector", exportConnector);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService proxy = channelFactory.CreateChannel();
                    // The local variable holds the Core copy of the caller's connector; the
                    // caller's object is only read, not sent.
                    DalsaTix.Core.Model.Capture.Export.ExportConnector ExportConnector = exportConnector.ConvertToCoreModel();
                    // Add and Update differ only in which Core operation they call; both convert
                    // the whole connector first.
                    proxy.AddExportConnector(sessionId, ExportConnector);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates a export connector in Core
        /// </summary>
        public void UpdateExportConnector(string sessionId, ExportConnector exportConnector)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("exportConnector", exportConnector);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService proxy = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Export.ExportConnector ExportConnector = exportConnector.ConvertToCoreModel();
                    proxy.UpdateExportConnector(sessionId, ExportConnector);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a Capture export connector from Core
        /// </summary>
        public void DeleteExportConnector(string sessionId, ExportConnectorIdentity exportConnectorIdentity)
        {
            try
            {
                // The identity is checked before it is converted, because ConvertToCoreModel on a
                // null reference would throw before Core is called.
                ArgumentValidator.ValidateForNotNull("exportConnector", exportConnectorIdentity);

                using(CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService proxy = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Export.ExportConnectorIdentity exportConnectorId = exportConnectorIdentity.ConvertToCoreModel();
                    proxy.DeleteExportConnector(sessionId, exportConnectorId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion

        #region Core export connector - export doc type mappings
        /// <summary>
        /// Asks Core, by process, for a collection of document type identities and returns it
        /// converted to SDK types.
        /// </summary>
        public DocumentTypeIdentityCollection GetExportConnectorDocTypeMappings(string sessionId, ProcessIdentity processIdentity)
        {
            DocumentTypeIdentityCollection result = new DocumentTypeIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService proxy = channelFactory.CreateChannel();

                    // The process identity must be converted, because the Core proxy accepts only
                    // Core model types.
                    DalsaTix.Core.Model.Processes.ProcessIdentity processId = processIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.DocumentTypeIdentityCollection exportDocTypeMappings = proxy.GetExportConnectorDocTypeMappings(sessionId, processId);

                    result.ConvertFromCoreModel(exportDocTypeMappings);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Looks up connector mappings for one document type within one process. Both identities
        /// are required and both are converted before the Core call.
        /// </summary>
        public ExportConnectorMappingCollection GetExportConnectorMappings(string sessionId, DocumentTypeIdentity documentTypeIdentity, ProcessIdentity processIdentity)
        {
            ExportConnectorMappingCollection result = new ExportConnectorMappingCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService proxy = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Capture.DocumentTypeIdentity docTypeIdentity = documentTypeIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Processes.ProcessIdentity processId = processIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.Export.ExportConnectorMappingCollection exportConnectorMappings = proxy.GetExportConnectorMappings(sessionId, docTypeIdentity, processId);

                    result.ConvertFromCoreModel(exportConnectorMappings);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }

        /// <summary>
        /// Converts each mapping separately into a new Core collection, then saves the whole
        /// collection for the process in one Core call.
        /// </summary>
        public void SaveExportConnectorMappings(string sessionId, ExportConnectorDocTypeMappingCollection mappingCollection, ProcessIdentity processIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("mappingCollection", mappingCollection);
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService proxy = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Capture.Export.ExportConnectorDocTypeMappingCollection mapColl =
                        new DalsaTix.Core.Model.Capture.Export.ExportConnectorDocTypeMappingCollection();

                    // Items are added in the order the collection is enumerated. An empty
                    // collection still produces an empty Core collection, which is sent to Core.
                    foreach (ExportConnectorDocTypeMapping mapping in mappingCollection)
                    {
                        // A null entry in the collection would throw at this conversion, and the
                        // catch below turns that into a fault before anything is saved.
                        mapColl.Add(mapping.ConvertToCoreModel());

                    }

                    DalsaTix.Core.Model.Processes.ProcessIdentity processId = processIdentity.ConvertToCoreModel();

                    proxy.SaveExportConnectorMappings(sessionId, mapColl, processId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }


		/// <summary>
		/// Saves process mappings together with deployment properties. Both collections are
		/// converted item by item into Core collections before a single Core call.
		/// </summary>
		public void SaveExportConnectorMappings2(string sessionId, ExportConnectorProcessMappingCollection exportConnectorProcessMappings, ConnectorDeploymentPropertyCollection connectorDeploymentProperties)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("exportConnectorProcessMappings", exportConnectorProcessMappings);
				ArgumentValidator.ValidateForNotNull("connectorDeploymentProperties", connectorDeploymentProperties);

				using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
				{
					DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService proxy = channelFactory.CreateChannel();

					DalsaTix.Core.Model.Capture.Export.ExportConnectorProcessMappingCollection mapColl =
						new DalsaTix.Core.Model.Capture.Export.ExportConnectorProcessMappingCollection();

					foreach (ExportConnectorProcessMapping mapping in exportConnectorProcessMappings)
					{
						mapColl.Add(mapping.ConvertToCoreModel());
					}

					DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentPropertyCollection deploymentPropertyColl
						= new DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentPropertyCollection();

					// Deployment properties are converted the same way as the mappings above; an
					// empty input collection gives an empty Core collection.
					foreach (ConnectorDeploymentProperty connectorDeploymentProperty in connectorDeploymentProperties)
					{
						deploymentPropertyColl.Add(connectorDeploymentProperty.ConvertToCoreModel());
					}

					// An empty collection is passed by ref so that Core has a list to write into.
					// It is dropped after the call, so SDK callers never see its contents.
					DalsaTix.Core.Model.StringCollection serverErrors = new DalsaTix.Core.Model.StringCollection();

					// The boolean and the last argument are always false and null from this
					// method; callers cannot change them.
					proxy.SaveExportConnectorMappings2(sessionId, mapColl, deploymentPropertyColl, false, ref serverErrors, null);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Reads the connector deployment properties stored for a process and returns them
		/// converted to SDK types.
		/// </summary>
		public ConnectorDeploymentPropertyCollection GetProcessDeploymentProperties(string sessionId, ProcessIdentity processIdentity)
        {
            ConnectorDeploymentPropertyCollection retCollection = new ConnectorDeploymentPropertyCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService proxy = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Processes.ProcessIdentity coreProcess = processIdentity.ConvertToCoreModel();
                    // The local name uses the Core type; the SDK collection returned is
                    // retCollection, filled on the next line.
                    DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentPropertyCollection coreConnDeploymentProperties = proxy.GetProcessDeploymentProperties(sessionId, coreProcess);

                    retCollection.ConvertFromCoreModel(coreConnDeploymentProperties);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retCollection;
        }

        /// <summary>
        /// Looks up mappings by connector identity instead of by document type and process, and
        /// returns the same collection type as GetExportConnectorMappings.
        /// </summary>
        public ExportConnectorMappingCollection GetExportConnectorMappings2(string sessionId, ExportConnectorIdentity exportConnectorIdentity)
        {
            ExportConnectorMappingCollection result = new ExportConnectorMappingCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("exportConnectorIdentity", exportConnectorIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService> channelFactory = CoreServicesCommunicator.CreateCoreExportConnectorServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IExportConnectorService proxy = channelFactory.CreateChannel();

                    // Only the connector identity is converted; sessionId goes to Core unchanged,
                    // as in every other method here.
                    DalsaTix.Core.Model.Capture.Export.ExportConnectorIdentity exportConnectorId = exportConnectorIdentity.ConvertToCoreModel();  
                    DalsaTix.Core.Model.Capture.Export.ExportConnectorMappingCollection exportConnectorMappings = proxy.GetExportConnectorMappings2(sessionId, exportConnectorId);

                    result.ConvertFromCoreModel(exportConnectorMappings);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }
        #endregion
    }
}
