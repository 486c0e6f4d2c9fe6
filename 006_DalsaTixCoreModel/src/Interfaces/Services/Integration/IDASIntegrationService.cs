using DalsaTix.Core.Model.DAS;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Integration.Common.ErrorHandling;
using System.Data;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services.Integration
{
    /// <summary>
    /// Defines the service interface for Data Access Service, for accessing the database
    /// </summary>
    [ServiceContract]
    public interface IDASIntegrationService
    {
        /// <summary>
        /// Gets the DAS parameters.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="connectionString">connection String</param>
        /// <param name="connectionSecret">connection secret - optional if embedded in the connection string </param>
        /// <param name="procedureName">procedure Name</param>
        /// <returns>Returns info about stored procedure requested</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DASParamCollection GetDASParameterInfo(string sessionId, string connectionString, string connectionSecret, string procedureName);

        /// <summary>
        /// Gets the DAS parameter info using connection string variable.
        /// </summary>
        /// <param name="sessionId">session identity</param>
        /// <param name="variableId">variable identity</param>
        /// <param name="procedureName">procedure name</param>
        /// <returns>Returns info about stored procedure requested</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DASParamCollection GetDASParameterInfoUsingServerVariable(string sessionId, string variableId, string procedureName);

        /// <summary>
        /// Gets the DAS database info.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="connectionString">connection String</param>
        /// <param name="connectionSecret">connection secret - optional if embedded in the connection string </param>
        /// <param name="dasObjectType">database information type to return</param>
        /// <returns>Returns DASObject collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DASObjectCollection GetDASDatabaseInfo(string sessionId, string connectionString, string connectionSecret, DASObjectType dasObjectType);

        /// <summary>
        /// Gets the DAS database info using connection string variable.
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="variableId">variable id</param>
        /// <param name="dasObjectType"> DAS object type </param>
        /// <returns>Returns DASObject collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DASObjectCollection GetDASDatabaseInfoUsingServerVariable(string sessionId, string variableId, DASObjectType dasObjectType);

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="dasXml">DAS Xml </param>
        /// <param name="parametersValueCollection">parameters Value Collection</param>
        /// <returns>Returns resultant dataset</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DataSet ExecuteQuery(string sessionId, string dasXml, DASParamValueCollection parametersValueCollection);

        /// <summary>
        /// Executes the stored procedure.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="dasXml">DAS Xml</param>
        /// <param name="parametersValueCollection">parameters Value Collection</param>
        /// <returns>Returns StoredProcResult</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StoredProcResults ExecuteStoredProcedure(string sessionId, string dasXml, DASParamValueCollection parametersValueCollection);

        /// <summary>
        /// Executes the non query.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="dasXml">DAS Xml</param>
        /// <param name="parametersValueCollection">parameters Value Collection</param>
        /// <returns>Returns status</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int ExecuteNonQuery(string sessionId, string dasXml, DASParamValueCollection parametersValueCollection);

        /// <summary>
        /// Interrogates the DAS SQL.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="dasXml">DAS Xml</param>
        /// <returns>Returns stored procedure information</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DASInformation InterrogateDasSql(string sessionId, string dasXml);

        /// <summary>
        /// Gets the DAS fields info.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="connectionString">connection String</param>
        /// <param name="connectionSecret">connection secret - optional if embedded in the connection string </param>
        /// <param name="objectName">object Name</param>
        /// <param name="objectType">object Type</param>
        /// <returns>Returns fields</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DASFieldCollection GetDasFieldInfo(string sessionId, string connectionString, string connectionSecret, string objectName, DASObjectType objectType);

        /// <summary>
        /// Gets the fields stored in the given object.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="variableId">variable Id</param>
        /// <param name="objectName"> object name</param>
        /// <param name="objectType"> object type</param>
        /// <returns> DAS Field Collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DASFieldCollection GetDasFieldInfoUsingServerVariable(string sessionId, string variableId, string objectName, DASObjectType objectType);

        /// <summary>
        /// Preview the results of a query statement.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="connectionString">connection String</param>
        /// <param name="connectionSecret">connection secret - optional if embedded in the connection string </param>
        /// <param name="queryStatement">query Statement</param>
        /// <param name="multipleRows">if set to true, comma seprated multiple rows will be returned else single row will be returned</param>
        /// <returns>Returns results</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string PreviewQueryResults(string sessionId, string connectionString, string connectionSecret, string queryStatement, bool multipleRows);

        /// <summary>
        /// Preview the results of a query statement.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="variableId">variable Id</param>
        /// <param name="queryStatement">query Statement</param>
        /// <param name="multipleRows">if set to true, comma seprated multiple rows will be returned else single row will be returned</param>
        /// <returns>Returns results</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string PreviewQueryResultsUsingServerVariable(string sessionId, string variableId, string queryStatement, bool multipleRows);

        /// <summary>
        /// Gets the DAS database info using connection string variable.
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="variableId">variable id</param>
        /// <param name="dasObjectType">DAS object type</param>
        /// <returns>Returns DASObject collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DASObjectCollection GetDASDatabaseInfoUsingSessionVariable(string sessionId, string variableId, DASObjectType dasObjectType);

        /// <summary>
        /// Gets the fields stored in the given object stored in a session variable.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="variableId">variable Id</param>
        /// <param name="objectName">object name</param>
        /// <param name="objectType">object type</param>
        /// <returns>Returns DAS Field Collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DASFieldCollection GetDasFieldInfoUsingSessionVariable(string sessionId, string variableId, string objectName, DASObjectType objectType);

        /// <summary>
        /// Gets the DAS parameter info using connection string variable.
        /// </summary>
        /// <param name="sessionId">session identity</param>
        /// <param name="variableId">variable identity</param>
        /// <param name="procedureName">procedure name</param>
        /// <returns>Returns info about stored procedure requested</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DASParamCollection GetDASParameterInfoUsingSessionVariable(string sessionId, string variableId, string procedureName);

        /// <summary>
        /// Preview the results of a query statement.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="variableId">variable Id</param>
        /// <param name="queryStatement">query Statement</param>
        /// <param name="multipleRows">if set to true, comma seprated multiple rows will be returned else single row will be returned</param>
        /// <returns>Returns results</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string PreviewQueryResultsUsingSessionVariable(string sessionId, string variableId, string queryStatement, bool multipleRows);
    }
}
