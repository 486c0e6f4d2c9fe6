using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using Agility.Sdk.Model.DataAccess;
using DalsaTix.Integration;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// This features interface is responsible for Fetching data from DAS resource and executing commands on the resource.
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
        Name = "IDataAccessService")]
    public interface IDataAccessService
    {
        /// <summary>
        /// This operation is used to get the functions or views from specified DAS resource based of the connection properties.
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="connectionString">A connection string used to connect to the DAS resource.</param>
        /// <param name="connectionSecret">A connection secret using to connect to the DAS resource.</param>
        /// <param name="dasObjectType">The member of the DASObjectType enumeration that specifies what database objects (Procedures or Functions or Views or Tables) to retrieve.</param>
        /// <returns>Returns a collection of DAS Objects.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        DASObjectCollection GetDASObjectInfo(string sessionId, string connectionString, string connectionSecret,
                                             short dasObjectType);

        /// <summary>
        /// This operation is used to get stored procedure paremeter informations based on the specified connection properties and stored procedure name.
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="connectionString">A connection string used to connect to the DAS resource.</param>
        /// <param name="connectionSecret">A connection secret using to connect to the DAS resource.</param>
        /// <param name="procedureName">The stored procedure name to retrieve the parameters from database.</param>
        /// <returns>Returns a collection of Procedure Parameters.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        DASParamCollection GetDASParameterInfo(string sessionId, string connectionString, string connectionSecret,
                                               string procedureName);

        /// <summary>
        /// This operation is used to get columns(fields) which are mapped with view(object).
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="connectionString">A connection string used to connect to the DAS resource.</param>
        /// <param name="connectionSecret">A connection secret using to connect to the DAS resource.</param>
        /// <param name="objectName">The view name to get the associated columns(fields) information.</param>
        /// <param name="dasObjectType">The member of the DASObjectType enumeration that specifies what database objects (Procedures or Functions or Views or Tables) to retrieve.</param>
        /// <returns>Returns a collection of objects DAS Objects.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        DASFieldCollection GetDASFieldInfo(string sessionId, string connectionString, string connectionSecret,
                                           string objectName, short dasObjectType);

        /// <summary>
        /// This operation is used to get the query results based on the specified query statement.
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="connectionString">A connection string used to connect to the DAS resource.</param>
        /// <param name="connectionSecret">A connection secret using to connect to the DAS resource.</param>
        /// <param name="queryStatement">The SQL query statement used to get the data from database.</param>
        /// <param name="multipleRows">A Boolean value indicates that the query should return single row or collection of rows.</param>
        /// <returns>Returns query row results based on the query statement.</returns>
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        string PreviewQueryResults(string sessionId, string connectionString, string connectionSecret,
                                   string queryStatement, bool multipleRows);

        /// <summary>
        /// Interrogates a DAS SQL XML specification to retrieve parameters and fields.
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="dasXml">The DAS SQL XML specification</param>
        /// <returns>
        /// Parameters and fields for the <see cref="DASInformation"/> class.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
            Justification = "DAS is a technology platform")]
        DASInformation InterrogateDasSql(string sessionId, string dasXml);

        /// <summary>
        /// This operation is used to execute the stored procedure specified in the DAS xml.
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="dasXml">The DAS xml contains the options those are required to establish database connection.</param>
        /// <param name="parametersValueCollection">The parameters to the stored procedure contains in the DAS xml.</param>
        /// <returns>Returns stored procedure execution return code, output parameters and result set.</returns>
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        StoredProcResults ExecuteStoredProcedure(string sessionId, string dasXml,
                                                 DASParamValueCollection parametersValueCollection); 

        /// <summary>
        /// This operation is used to execute the query speicfied in the DAS xml.
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="dasXml">The DAS xml contains the options those are required to establish database connection.</param>
        /// <param name="parametersValueCollection">The parameters to the query contains in the DAS xml.</param>
        /// <returns>Returns back the query execution result in dataset .</returns>
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        DataSet ExecuteQuery(string sessionId, string dasXml, DASParamValueCollection parametersValueCollection);

        /// <summary>
        /// This operation is used to execute the command which is there in the DAS xml.
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="dasXml">The DAS xml contains the options those are required to establish database connection.</param>
        /// <param name="parametersValueCollection">The parameters to the command contained in the DAS xml.</param>
        /// <returns>Returns back the number of rows effected through the command execution.</returns>
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        int ExecuteNonQuery(string sessionId, string dasXml, DASParamValueCollection parametersValueCollection);

        /// <summary>
        /// This operation is used to get the functions or views from specified DAS resource based of the connection properties.
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="variableId">Server variable whose value will be used as connection string of the DAS resource.</param>
        /// <param name="dasObjectType">The member of the DASObjectType enumeration that specifies what database objects (Procedures or Functions or Views or Tables) to retrieve.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        DASObjectCollection GetDASDatabaseInfoUsingServerVariable(string sessionId, string variableId, short dasObjectType);

        /// <summary>
        /// This operation is used to get stored procedure paremeter informations based on the specified connection properties and stored procedure name.
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="variableId">Server variable whose value will be used as connection string of the DAS resource.</param>
        /// <param name="procedureName">The stored procedure name to retrieve the parameters from database.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        DASParamCollection GetDASParameterInfoUsingServerVariable(string sessionId, string variableId, string procedureName);

        /// <summary>
        /// This operation is used to get columns(fields) which are mapped with view(object).
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="variableId">Server variable whose value will be used as connection string of the DAS resource.</param>
        /// <param name="objectName">The view name to get the associated columns(fields) information.</param>
        /// <param name="dasObjectType">The member of the DASObjectType enumeration that specifies what database objects (Procedures or Functions or Views or Tables) to retrieve.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        DASFieldCollection GetDasFieldInfoUsingServerVariable(string sessionId, string variableId, string objectName, short dasObjectType);

        /// <summary>
        /// This operation is used to get the query results based on the specified query statement.
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="variableId">Server variable whose value will be used as connection string of the DAS resource.</param>
        /// <param name="queryStatement">The SQL query statement used to get the data from database.</param>
        /// <param name="multipleRows">A Boolean value indicates that the query should return single row or collection of rows.</param>
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        string PreviewQueryResultsUsingServerVariable(string sessionId, string variableId, string queryStatement, bool multipleRows);

        /// <summary>
        /// This operation is used to get the functions or views from specified DAS resource based of the connection properties.
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="variableId">Session variable whose value will be used as connection string of the DAS resource.</param>
        /// <param name="dasObjectType">The member of the DASObjectType enumeration that specifies what database objects (Procedures or Functions or Views or Tables) to retrieve.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        DASObjectCollection GetDASDatabaseInfoUsingSessionVariable(string sessionId, string variableId, short dasObjectType);

        /// <summary>
        /// This operation is used to get stored procedure paremeter informations based on the specified connection properties and stored procedure name.
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="variableId">Session variable whose value will be used as connection string of the DAS resource.</param>
        /// <param name="procedureName">The stored procedure name to retrieve the parameters from database.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        DASParamCollection GetDASParameterInfoUsingSessionVariable(string sessionId, string variableId, string procedureName);

        /// <summary>
        /// This operation is used to get columns(fields) which are mapped with view(object).
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="variableId">Session variable whose value will be used as connection string of the DAS resource.</param>
        /// <param name="objectName">The view name to get the associated columns(fields) information.</param>
        /// <param name="dasObjectType">The member of the DASObjectType enumeration that specifies what database objects (Procedures or Functions or Views or Tables) to retrieve.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DAS", Justification = "DAS is a technology platform")]
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        DASFieldCollection GetDasFieldInfoUsingSessionVariable(string sessionId, string variableId, string objectName, short dasObjectType);

        /// <summary>
        /// This operation is used to get the query results based on the specified query statement.
        /// </summary>
        /// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
        /// <param name="variableId">Session variable whose value will be used as connection string of the DAS resource.</param>
        /// <param name="queryStatement">The SQL query statement used to get the data from database.</param>
        /// <param name="multipleRows">A Boolean value indicates that the query should return single row or collection of rows.</param>
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        string PreviewQueryResultsUsingSessionVariable(string sessionId, string variableId, string queryStatement, bool multipleRows);
    }
}
