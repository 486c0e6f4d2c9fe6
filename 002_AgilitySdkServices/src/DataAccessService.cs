#define CODE_ANALYSIS

namespace Agility.Sdk.Services
{
    using System;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Factories;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.DataAccess;
    using Agility.Sdk.Model.Interfaces.Services;

    /// <summary>
    /// Accepts calls with or without ASP.NET compatibility mode. Every operation opens a fresh
    /// channel factory to the core DAS integration service, disposes it before returning, and turns
    /// any exception into a service fault.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class DataAccessService : DefaultSdkServiceBehavior, IDataAccessService
    {
        #region IDataAccessService Members

        /// <summary>
        /// Returns a list of objects contained within the specified database
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="connectionString">Connection string of database</param>
        /// <param name="connectionSecret">Secret string to be used for reserved characters in connectionString</param>
        /// <param name="dasObjectType">Object type</param>
        /// <returns>Collection of DAS objects</returns>
        public DASObjectCollection GetDASObjectInfo(string sessionId, string connectionString, string connectionSecret, short dasObjectType)
        {
            // The collection is created before the try block, so a core call that throws still
            // surfaces only as a fault and never as a partly filled result.
            DASObjectCollection dasObjectCollection = new DASObjectCollection();
            try
            {
                // The factory is created per call and disposed by the using block, so no channel
                // state is shared between requests or threads.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    // The short is cast to the core enum without a range check. A value that
                    // matches no defined member is still passed on, and the core service decides
                    // how to treat it.
                    DalsaTix.Core.Model.DAS.DASObjectCollection dasObjects = channelFactory.CreateChannel().GetDASDatabaseInfo(sessionId, connectionString, connectionSecret, (DalsaTix.Core.Model.Enumerations.DASObjectType)dasObjectType);
                    // The core result is copied into the SDK model type so that clients never
                    // receive core model types across the service boundary.
                    dasObjectCollection.ConvertFromCoreModel(dasObjects);

                }
            }
            catch (Exception ex)
            {
                // Every failure, including validation and communication errors, reaches the client
                // as a fault rather than a raw exception.
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return dasObjectCollection;

        }

        /// <summary>
        /// Returns a list of parameters for the specified stored procedure
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="connectionString">Connection string of database</param>
        /// <param name="connectionSecret">Secret string to be used for reserved characters in connectionString</param>
        /// <param name="procedureName">Name of stored procedure</param>
        /// <returns>Collection of DAS Parameters</returns>
        public DASParamCollection GetDASParameterInfo(string sessionId, string connectionString, string connectionSecret, string procedureName)
        {
            // The procedure has no parameters if the core service returns an empty sequence, and
            // the client then receives an empty collection, not null.
            DASParamCollection dasParamCollection = new DASParamCollection();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    // The sequence from the core service is enumerated while the factory is still
                    // open. Moving the loop outside the using block would read the results after
                    // the factory was disposed.
                    foreach (DalsaTix.Core.Model.DAS.DASParam dasParam in channelFactory.CreateChannel().GetDASParameterInfo(sessionId, connectionString, connectionSecret, procedureName))
                    {
                        // Each core parameter gets its own SDK object, so the order of the
                        // returned collection follows the order the core service yields.
                        DASParam param = new DASParam();
                        param.ConvertFromCoreModel(dasParam);
                        dasParamCollection.Add(param);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return dasParamCollection;
        }

        /// <summary>
        /// Returns a list of fields for the specified DAS object
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="connectionString">Connection string of database</param>
        /// <param name="connectionSecret">Secret string to be used for reserved characters in connectionString</param>
        /// <param name="objectName">DAS Object name</param>
        /// <param name="dasObjectType">DAS Object type</param>
        /// <returns>Collection of DAS Fields</returns>
        public DASFieldCollection GetDASFieldInfo(string sessionId, string connectionString, string connectionSecret, string objectName, short dasObjectType)
        {
            // The collection is created up front so that a successful call always returns a
            // collection object.
            DASFieldCollection dasFields = new DASFieldCollection();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    // The object type arrives as a short and is cast to the core enum unchecked,
                    // the same as in GetDASDatabaseInfo.
                    DalsaTix.Core.Model.DAS.DASFieldCollection dasFieldsCol = channelFactory.CreateChannel().GetDasFieldInfo(sessionId, connectionString, connectionSecret, objectName, (DalsaTix.Core.Model.Enumerations.DASObjectType)dasObjectType);
                    dasFields.ConvertFromCoreModel(dasFieldsCol);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return dasFields;
        }

        /// <summary>
        /// Preview XMl query results
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="connectionString">Connection string of database</param>
        /// <param name="connectionSecret">Secret string to be used for reserved characters in connectionString</param>
        /// <param name="queryStatement">SQL statement</param>
        /// <param name="multipleRows">IF TRUE, returns multiple rows; FALSE, returns top row row only</param>
        /// <returns>Returns fields in XML format.</returns>
        public string PreviewQueryResults(string sessionId, string connectionString, string connectionSecret, string queryStatement, bool multipleRows)
        {
            // The result starts as an empty string, which is what the client receives if the core
            // service yields nothing different.
            string queryInfo = string.Empty;
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    // The row limit and the XML shaping of the result are handled by the core
                    // service; this layer returns the string unchanged.
                    queryInfo = channelFactory.CreateChannel().PreviewQueryResults(sessionId, connectionString, connectionSecret, queryStatement, multipleRows);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return queryInfo;
        }

        /// <summary>
        /// Returns DAS object collection among all the DAS info collection based on identity within the specified DAS XML
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="dasXml">XMl that contains DAS Object, DAS Fields, DAS Params and QueryStatement and ConnectionString</param>
        /// <returns>Returns list of DAS Objects from the DAS XML</returns>
        public DASInformation InterrogateDasSql(string sessionId, string dasXml)
        {
            // The result is created before validation, but a validation failure still ends in a
            // fault, so the client never receives it in that case.
            DASInformation dasDetailsObjects = new DASInformation();
            try
            {
                // Validation sits inside the try block, so a null or empty XML string reaches the
                // client as a fault and the core service is never called.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("DasXml", dasXml);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.DAS.DASInformation returnedDASDetailsObjects = channelFactory.CreateChannel().InterrogateDasSql(sessionId, dasXml);
                    dasDetailsObjects.ConvertFromCoreModel(returnedDASDetailsObjects);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return dasDetailsObjects;
        }

        /// <summary>
        /// Executes the ExecuteNonQuery method if a DAS is of type "SQL" and no input request is of type Xml
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="dasXml">XML contains DAS Object, DAS Fields, DAS Params and QueryStatement and ConnectionString</param>
        /// <param name="parametersValueCollection">XML contains collection of name,type and values of a parameter object</param>
        /// <returns>Returns affected rows</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Need not validate in this method")]
        public int ExecuteNonQuery(string sessionId, string dasXml, DASParamValueCollection parametersValueCollection)
        {
            // The row count starts at zero and is only replaced by the value the core service
            // returns.
            int affectedRows = 0;
            try
            {
                // The DAS XML is required. An empty string fails here, before any channel is
                // opened.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("dasXml", dasXml);

                // A missing parameter collection is treated as an empty one, so callers may pass
                // null when the statement takes no parameters. This is why the CA1062 warning is
                // suppressed.
                if (parametersValueCollection == null)
                {
                    parametersValueCollection = new DASParamValueCollection();
                }

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService channel = channelFactory.CreateChannel();
                    // The SDK parameter values are converted one by one into the core collection,
                    // keeping the caller's order. Any change in order reaches the core call
                    // unchanged.
                    DalsaTix.Core.Model.DAS.DASParamValueCollection coreDasParamValueCollection = new DalsaTix.Core.Model.DAS.DASParamValueCollection();
                    foreach (DASParamValue paramValue in parametersValueCollection)
                    {
                        coreDasParamValueCollection.Add(paramValue.ConvertToCoreModel());
                    }
                    // The affected-row count comes straight from the core service, with no
                    // adjustment in this layer.
                    affectedRows = channel.ExecuteNonQuery(sessionId, dasXml, coreDasParamValueCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return affectedRows;
        }

        /// <summary>
        /// Executes the ExecuteQuery method if a DAS is of type "SQL" and no input request is of type Xml
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="dasXml">XML contains DAS Object, DAS Fields, DAS Params and QueryStatement and ConnectionString</param>
        /// <param name="parametersValueCollection">Collection of name,type and values of a parameter object</param>
        /// <returns>Returns DataSet</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Need not validate in this method")]
        public DataSet ExecuteQuery(string sessionId, string dasXml, DASParamValueCollection parametersValueCollection)
        {
            // The result stays null until the core call returns. Unlike the other operations, no
            // empty object is created ahead of time.
            System.Data.DataSet executeQueryResults = null;
            try
            {
                // The same rule as ExecuteNonQuery: the DAS XML must be non-empty, and the
                // parameter collection may be null.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("dasXml", dasXml);

                // A null collection becomes an empty one, so the conversion loop below never has
                // to check for null.
                if (parametersValueCollection == null)
                {
                    parametersValueCollection = new DASParamValueCollection();
                }

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.DAS.DASParamValueCollection coreDasParamValueCollection = new DalsaTix.Core.Model.DAS.DASParamValueCollection();
                    foreach (DASParamValue paramValue in parametersValueCollection)
                    {
                        coreDasParamValueCollection.Add(paramValue.ConvertToCoreModel());
                    }
                    // The DataSet from the core service is returned as it is, with no conversion
                    // into an SDK model.
                    executeQueryResults = channel.ExecuteQuery(sessionId, dasXml, coreDasParamValueCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return executeQueryResults;
        }

        /// <summary>
        /// Executes the ExecuteStoredProc method if a DAS is of type "SQL" and no input request is of type Xml
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="dasXml">XML contains DAS Object, DAS Fields, DAS Params and QueryStatement and ConnectionString</param>
        /// <param name="parametersValueCollection">Collection of name,type and values of a parameter object</param>
        /// <returns>Returns the Stored Procedure results</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Need not validate in this method")]
        public StoredProcResults ExecuteStoredProcedure(string sessionId, string dasXml, DASParamValueCollection parametersValueCollection)
        {
            // The SDK result object exists before the call, so a successful run always returns a
            // non-null result.
            StoredProcResults coreStoredProcResults = new StoredProcResults();
            try
            {
                // The DAS XML must be non-empty. A null parameter collection is replaced with an
                // empty one below.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("dasXml", dasXml);

                if (parametersValueCollection == null)
                {
                    parametersValueCollection = new DASParamValueCollection();
                }

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService channel = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.DAS.DASParamValueCollection coreDasParamValueCollection = new DalsaTix.Core.Model.DAS.DASParamValueCollection();
                    foreach (DASParamValue paramValue in parametersValueCollection)
                    {
                        coreDasParamValueCollection.Add(paramValue.ConvertToCoreModel());
                    }
                    // The core result is converted into the SDK type while the factory is still
                    // open.
                    DalsaTix.Core.Model.DAS.StoredProcResults storedProcResults = channel.ExecuteStoredProcedure(sessionId, dasXml, coreDasParamValueCollection);
                    coreStoredProcResults.ConvertFromCoreModel(storedProcResults);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return coreStoredProcResults;
        }

        /// <summary>
        /// Returns a list of objects contained within the specified database
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="variableId">Input ServerVariableId</param>
        /// <param name="dasObjectType">DASObjectType</param>
        /// <returns>Collection of DAS objects</returns>
        public DASObjectCollection GetDASDatabaseInfoUsingServerVariable(string sessionId, string variableId, short dasObjectType)
        {
            // The database is identified by a server variable id rather than a connection string.
            // That id is not checked here; the core service resolves it.
            DASObjectCollection dasObjectCollection = new DASObjectCollection();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    // The object type is cast to the core enum without a range check, the same as
                    // in the connection-string variant.
                    DalsaTix.Core.Model.DAS.DASObjectCollection dasObjects = channelFactory.CreateChannel().GetDASDatabaseInfoUsingServerVariable(sessionId, variableId, (DalsaTix.Core.Model.Enumerations.DASObjectType)dasObjectType);
                    dasObjectCollection.ConvertFromCoreModel(dasObjects);

                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return dasObjectCollection;

        }

        /// <summary>
        /// Returns a list of parameters for the specified stored procedure
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="variableId">Input ServerVariableId</param>
        /// <param name="procedureName">Name of stored procedure</param>
        /// <returns>Collection of DAS Parameters</returns>
        public DASParamCollection GetDASParameterInfoUsingServerVariable(string sessionId, string variableId, string procedureName)
        {
            // This mirrors GetDASParameterInfo, but the database is identified by a server
            // variable id.
            DASParamCollection dasParamCollection = new DASParamCollection();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    // The core sequence is enumerated inside the using block, so results are read
                    // while the factory is open.
                    foreach (DalsaTix.Core.Model.DAS.DASParam dasParam in channelFactory.CreateChannel().GetDASParameterInfoUsingServerVariable(sessionId, variableId, procedureName))
                    {
                        DASParam param = new DASParam();
                        param.ConvertFromCoreModel(dasParam);
                        dasParamCollection.Add(param);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return dasParamCollection;
        }

        /// <summary>
        /// Returns a list of fields for the specified DAS object
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="variableId">Input ServerVariableId</param>
        /// <param name="objectName">DAS Object name</param>
        /// <param name="dasObjectType">DAS Object type</param>
        /// <returns>DAS Fields Collection</returns>
        public DASFieldCollection GetDasFieldInfoUsingServerVariable(string sessionId, string variableId, string objectName, short dasObjectType)
        {
            // This mirrors GetDASFieldInfo, with the database identified by a server variable id.
            DASFieldCollection dasFields = new DASFieldCollection();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.DAS.DASFieldCollection dasFieldsCol = channelFactory.CreateChannel().GetDasFieldInfoUsingServerVariable(sessionId, variableId, objectName, (DalsaTix.Core.Model.Enumerations.DASObjectType)dasObjectType);
                    dasFields.ConvertFromCoreModel(dasFieldsCol);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return dasFields;
        }
        /// <summary>
        /// Preview XML query results
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="variableId">Input ServerVariableId</param>
        /// <param name="queryStatement">SQL statement</param>
        /// <param name="multipleRows">IF TRUE, returns multiple rows; FALSE, returns top row row only</param>
        /// <returns>Returns fields in XML format.</returns>
        public string PreviewQueryResultsUsingServerVariable(string sessionId, string variableId, string queryStatement, bool multipleRows)
        {
            // The result defaults to an empty string and is replaced by the core service's XML
            // result.
            string queryInfo = string.Empty;
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    queryInfo = channelFactory.CreateChannel().PreviewQueryResultsUsingServerVariable(sessionId, variableId, queryStatement, multipleRows);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return queryInfo;
        }

        /// <summary>
        /// Returns a list of objects contained within the specified database
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="variableId">Input sessionVariableId</param>
        /// <param name="dasObjectType">DASObjectType</param>
        /// <returns>Collection of DAS objects</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "Required")]
        public DASObjectCollection GetDASDatabaseInfoUsingSessionVariable(string sessionId, string variableId, short dasObjectType)
        {
            // The database is identified by a session variable id. Resolving it is left to the
            // core service.
            DASObjectCollection dasObjectCollection = new DASObjectCollection();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    // The short object type is cast unchecked to the core enum before the call.
                    DalsaTix.Core.Model.DAS.DASObjectCollection dasObjects = channelFactory.CreateChannel().GetDASDatabaseInfoUsingSessionVariable(sessionId, variableId, (DalsaTix.Core.Model.Enumerations.DASObjectType)dasObjectType);

                    dasObjectCollection.ConvertFromCoreModel(dasObjects);

                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return dasObjectCollection;

        }

        /// <summary>
        /// Returns a list of parameters for the specified stored procedure
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="variableId">Input SessionVariableId</param>
        /// <param name="procedureName">Name of stored procedure</param>
        /// <returns>Collection of DAS Parameters</returns>
        public DASParamCollection GetDASParameterInfoUsingSessionVariable(string sessionId, string variableId, string procedureName)
        {
            // This mirrors GetDASParameterInfo, with the database identified by a session variable
            // id.
            DASParamCollection dasParamCollection = new DASParamCollection();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    // The core sequence is enumerated inside the using block so that it is read
                    // before the factory is disposed.
                    foreach (DalsaTix.Core.Model.DAS.DASParam dasParam in channelFactory.CreateChannel().GetDASParameterInfoUsingSessionVariable(sessionId, variableId, procedureName))
                    {
                        DASParam param = new DASParam();
                        param.ConvertFromCoreModel(dasParam);
                        dasParamCollection.Add(param);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return dasParamCollection;
        }

        /// <summary>
        /// Returns a list of fields for the specified DAS object
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="variableId">Input SessionVariableId</param>
        /// <param name="objectName">DAS Object name</param>
        /// <param name="dasObjectType">DAS Object type</param>
        /// <returns>DAS Fields Collection</returns>
        public DASFieldCollection GetDasFieldInfoUsingSessionVariable(string sessionId, string variableId, string objectName, short dasObjectType)
        {
            // This mirrors GetDASFieldInfo, with the database identified by a session variable id.
            DASFieldCollection dasFields = new DASFieldCollection();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.DAS.DASFieldCollection dasFieldsCol = channelFactory.CreateChannel().GetDasFieldInfoUsingSessionVariable(sessionId, variableId, objectName, (DalsaTix.Core.Model.Enumerations.DASObjectType)dasObjectType);
                    dasFields.ConvertFromCoreModel(dasFieldsCol);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return dasFields;
        }
        /// <summary>
        /// Preview XML query results
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="variableId">Input SessionVariableId</param>
        /// <param name="queryStatement">SQL statement</param>
        /// <param name="multipleRows">IF TRUE, returns multiple rows; FALSE, returns top row row only</param>
        /// <returns>Query results in XML format</returns>
        public string PreviewQueryResultsUsingSessionVariable(string sessionId, string variableId, string queryStatement, bool multipleRows)
        {
            // The result defaults to an empty string and is replaced by the core service's XML
            // result.
            string queryInfo = string.Empty;
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.Integration.IDASIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreDASIntegrationServiceChannelFactory())
                {
                    queryInfo = channelFactory.CreateChannel().PreviewQueryResultsUsingSessionVariable(sessionId, variableId, queryStatement, multipleRows);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }

            return queryInfo;


        }

        #endregion
    }
}
