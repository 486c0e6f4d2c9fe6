using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.DAS;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Interfaces.Services.Integration;
using DalsaTix.Core.Model.SecureStorage;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using DalsaTix.Core.Das;
using Agility.Common.Validation;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Data;

namespace DalsaTix.Core.Services.Integration
{
  using Exception = System.Exception;
  /// <summary>
  /// DASIntegrationService implements IDASIntegrationService
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
    MessageId = "DAS", Justification = "It is ok")]
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class DASIntegrationService : DefaultServiceBehavior, IDASIntegrationService
  {
    /// <summary>
    /// Return a DAS Parameter Collection class containing the Parameters names, columns, IN/OUT, DataType, Size and Precision 
    /// for an Stored Procedure
    /// </summary>
    /// <param name="sessionId">User session identifier</param>
    /// <param name="connectionString">Connection string to the database</param>
    /// <param name="connectionSecret">The secret object name that volatile configuration manager uses to retrieve the connection string</param>
    /// <param name="procedureName">Name of the Stored Procedure</param>
    /// <returns>A DASParamCollection class</returns>
    public DASParamCollection GetDASParameterInfo(string sessionId, string connectionString, string connectionSecret, string procedureName)
    {
      DASParamCollection dasParameterCollection = new DASParamCollection();
      try
      {
        this.ValidateSession(sessionId);

        if (!String.IsNullOrEmpty(connectionSecret))
        {
          RetrieveSecureStorageHelper secureStorageHelper = new RetrieveSecureStorageHelper();
          connectionString = secureStorageHelper.GetSingleValueFromExternalStorage(connectionSecret);
        }

        // Invoke the DAS Engine to retrive parameter information for a stored procedure
        dasParameterCollection = new DASEngine().GetParameterInfo(connectionString, procedureName);

        return dasParameterCollection;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Return a DAS Parameter Collection class containing the Parameters names, columns, IN/OUT, DataType, Size 
    /// and Precision for an Stored Procedure
    /// </summary>
    /// <param name="sessionId">User session identifier</param>
    /// <param name="variableId">The variableId of the Server-Variable that has the connection string</param>
    /// <param name="procedureName">Name of the Stored Procedure</param>
    /// <returns>A DASParamCollection class</returns>
    public DASParamCollection GetDASParameterInfoUsingServerVariable(string sessionId, string variableId, string procedureName)
    {
      DASParamCollection dasParameterCollection = new DASParamCollection();
      try
      {
        this.ValidateSession(sessionId);

        variableId = GetServerVariableValue(sessionId, variableId);

        if (string.IsNullOrEmpty(variableId))
        {
          throw ExceptionHandler.CreateUserException(ErrorCode.InvalidArgument, null);
        }

        // Invoke the DAS Engine to retrive parameter information
        dasParameterCollection = new DASEngine().GetParameterInfo(variableId, procedureName);

        return dasParameterCollection;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Return a DAS Object Collection class containing the objects (stored procedures, tables, views and 
    /// procedure names) form a database
    /// </summary>
    /// <param name="sessionId">User session identifier</param>    
    /// <param name="connectionString">Connection string to the database</param>
    /// <param name="connectionSecret">The secret object name that the volatile configuration manager uses to retrieve the connection string</param>
    /// <param name="dasObjectType">The DAS Object Type Enum, Stored Procedure, Tables, Views or Procedure names</param>
    /// <returns>A DASObjectCollection class</returns>
    public DASObjectCollection GetDASDatabaseInfo(string sessionId, string connectionString, string connectionSecret, DASObjectType dasObjectType)
    {
      DASObjectCollection dasObjectCollection = new DASObjectCollection();
      try
      {
        this.ValidateSession(sessionId);

        if (!String.IsNullOrEmpty(connectionSecret))
        {
          RetrieveSecureStorageHelper secureStorageHelper = new RetrieveSecureStorageHelper();
          connectionString = secureStorageHelper.GetSingleValueFromExternalStorage(connectionSecret);
        }

        // Invoke the DAS Engine to retrieve the names of the database objects of the requested type.
        var objectNames = new DASEngine().GetDatabaseInfo(connectionString, dasObjectType);
        foreach (var s in objectNames)
        {
          var dasObject = new DASObject();
          dasObject.Name = s.ToString();
          dasObjectCollection.Add(dasObject);
        }

        return dasObjectCollection;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Return a DAS Object Collection class containing the objects (stored procedures, tables, views and procedure names) form a database using a Server Variable to fetch 
    /// the connection string
    /// </summary>
    /// <param name="sessionId">User session identifier</param>    
    /// <param name="variableId">The variableId of the Server-Variable that has the connection string</param>
    /// <param name="dasObjectType">The DAS Object Type Enum, Stored Procedure, Tables, Views or Procedure names</param>
    /// <returns>A DASObjectCollection class</returns>
    public DASObjectCollection GetDASDatabaseInfoUsingServerVariable(string sessionId, string variableId, DASObjectType dasObjectType)
    {
      DASObjectCollection dasObjectCollection = new DASObjectCollection();

      try
      {
        this.ValidateSession(sessionId);

        variableId = GetServerVariableValue(sessionId, variableId);

        if (string.IsNullOrEmpty(variableId))
        {
          throw ExceptionHandler.CreateUserException(ErrorCode.ServerVariablesGetVariableFailed, new UserException());
        }

        // Invoke the DAS Engine to retrieve the names of the database objects of the requested type.
        var objectNames = new DASEngine().GetDatabaseInfo(variableId, dasObjectType);
        foreach (var s in objectNames)
        {
          var dasObject = new DASObject();
          dasObject.Name = s.ToString();
          dasObjectCollection.Add(dasObject);
        }

        return dasObjectCollection;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Execute a DAS Query and returns a DataSet containing the results
    /// </summary>
    /// <param name="sessionId">User session identifier</param>    
    /// <param name="dasXml">das xml</param>
    /// <param name="parametersValueCollection">The DAS Parameter Value Collection class</param>
    /// <returns>A DataSet with the query results, null if there were no results </returns>
    public DataSet ExecuteQuery(string sessionId, string dasXml, DASParamValueCollection parametersValueCollection)
    {
      ArgumentValidator.ValidateForNotNull("DASParamValueCollection", parametersValueCollection);

      DataSet resultsDataSet = null;

      try
      {
        this.ValidateSession(sessionId);

        resultsDataSet = new DASEngine().ExecuteQueryWithParams2(dasXml, parametersValueCollection);

        return resultsDataSet;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Execute a DAS Stored Procedure (not its internal query) and returns a DataSet containing the stored procedures results
    /// </summary>
    /// <param name="sessionId">User session identifier</param>    
    /// <param name="dasXml">das xml</param>
    /// <param name="parametersValueCollection">The DAS Parameter Value Collection class</param>
    /// <returns>A DataSet with the Stored Procedure results, null if there were no results </returns>
    public StoredProcResults ExecuteStoredProcedure(string sessionId, string dasXml, DASParamValueCollection parametersValueCollection)
    {
      ArgumentValidator.ValidateForNotNull("DASParamValueCollection", parametersValueCollection);

      StoredProcResults spResults = new StoredProcResults();

      try
      {
        this.ValidateSession(sessionId);

        // Execute a stored Procedure
        spResults = new DASEngine().ExecuteStoredProcedure(dasXml, parametersValueCollection);

        return spResults;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Executes a DAS Query and returns the number of records affected
    /// </summary>
    /// <param name="sessionId">User session identifier</param>    
    /// <param name="dasXml">das xml</param>
    /// <param name="parametersValueCollection">The DAS Parameter Value Collection class</param>
    /// <returns>Number of records affected</returns>
    public int ExecuteNonQuery(string sessionId, string dasXml, DASParamValueCollection parametersValueCollection)
    {
      ArgumentValidator.ValidateForNotNull("DASParamValueCollection", parametersValueCollection);

      int recordsAffected = 0;

      try
      {
        this.ValidateSession(sessionId);

        var engine = new DASEngine();
        recordsAffected = engine.ExecuteNonQuery(dasXml, parametersValueCollection);

        return recordsAffected;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Interrogates DAS Query and returns the result of its interrogation
    /// </summary>
    /// <param name="sessionId">User session identifier</param>    
    /// <param name="dasXml">das xml</param>
    /// <returns>Query interrogation result information</returns>
    public DASInformation InterrogateDasSql(string sessionId, string dasXml)
    {
      DASInformation dasInformation = new DASInformation();

      try
      {
        this.ValidateSession(sessionId);

        dasInformation = DasHelper.InterrogateDasSql(dasXml);

        return dasInformation;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Gets the SQL Database column(s) information for a given table name or a view name
    /// </summary>
    /// <param name="sessionId">User session identifier</param>    
    /// <param name="connectionString">Connection string to the database</param> 
    /// <param name="connectionSecret">The secret object name that volatile configuration manager uses to retrieve the connection string</param>
    /// <param name="objectName">table or view name</param>
    /// <param name="objectType">Object Type can be only a table or a view (DASObjectType.Table or DASObjectType.View)</param>
    /// <returns>The Column Information for a table or a view</returns>
    public DASFieldCollection GetDasFieldInfo(string sessionId, string connectionString, string connectionSecret, string objectName, DASObjectType objectType)
    {
      DASFieldCollection dasFieldCollection = null;

      try
      {
        this.ValidateSession(sessionId);
        if (!String.IsNullOrEmpty(connectionSecret))
        {
          RetrieveSecureStorageHelper secureStorageHelper = new RetrieveSecureStorageHelper();
          connectionString = secureStorageHelper.GetSingleValueFromExternalStorage(connectionSecret);
        }

        dasFieldCollection = new DASEngine().GetFieldInfo(connectionString, objectName, objectType);

        return dasFieldCollection;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Gets the SQL Database column(s) information for a given table name or a view name using a Server Variable to fetch 
    /// the connection string
    /// </summary>
    /// <param name="sessionId">User session identifier</param>
    /// <param name="variableId">The variableId of the Server-Variable that has the connection string</param>
    /// <param name="objectName">table or view name</param>
    /// <param name="objectType">Object Type can be only a table or a view (DASObjectType.Table or DASObjectType.View)</param>
    /// <returns>The Column Information for a table or a view</returns>
    public DASFieldCollection GetDasFieldInfoUsingServerVariable(string sessionId, string variableId, string objectName, DASObjectType objectType)
    {
      DASFieldCollection dasFieldCollection = null;
      try
      {
        this.ValidateSession(sessionId);

        variableId = GetServerVariableValue(sessionId, variableId);

        if (string.IsNullOrEmpty(variableId))
        {
          throw ExceptionHandler.CreateUserException(ErrorCode.InvalidArgument, null);
        }

        dasFieldCollection = new DASEngine().GetFieldInfo(variableId, objectName, objectType);

        return dasFieldCollection;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Return a the first row (one row) of a SELECT or EXECSQL query statement 
    /// </summary>
    /// <param name="sessionId">User session identifier</param>
    /// <param name="connectionString">Connection string to the database</param>
    /// <param name="connectionSecret">The secret object name that the volatile configuration manager uses to retrieve the connection string</param>    
    /// <param name="queryStatement">Any query EXECSQL inline select statement </param>
    /// <param name="multipleRows">Whether more than one row is returned</param>
    /// <returns>The query results as a JSON string. </returns>
    public string PreviewQueryResults(string sessionId, string connectionString, string connectionSecret, string queryStatement, bool multipleRows)
    {
      string strJsonQuery = string.Empty;
      try
      {
        // Validate if the user has the Right Permissions to Execute the CEDASPreviewQuery method
        this.ValidateSession(sessionId, AclType.KDSSecurity, PermissionType.Execute);

        if (!String.IsNullOrEmpty(connectionSecret))
        {
          RetrieveSecureStorageHelper secureStorageHelper = new RetrieveSecureStorageHelper();
          connectionString = secureStorageHelper.GetSingleValueFromExternalStorage(connectionSecret);
        }

        strJsonQuery = DasHelper.PreviewQuery(connectionString, queryStatement, multipleRows);

        return strJsonQuery;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Return a the first row (one row) of a SELECT or EXECSQL query statement using the Server Variable to fetch the connection string
    /// </summary>
    /// <param name="sessionId">User session identifier</param>
    /// <param name="variableId">The variableId of the Server-Variable that has the connection string</param>
    /// <param name="queryStatement">Any query EXECSQL inline select statement </param>
    /// <param name="multipleRows">Whether more than one row is returned</param>
    /// <returns>The query results as a JSON string. </returns>
    public string PreviewQueryResultsUsingServerVariable(string sessionId, string variableId, string queryStatement, bool multipleRows)
    {
      string strJsonQuery = string.Empty;
      try
      {
        // Validate if the user has the Right Permissions to Execute the CEDASPreviewQuery method
        this.ValidateSession(sessionId, AclType.KDSSecurity, PermissionType.Execute);

        variableId = GetServerVariableValue(sessionId, variableId);

        if (string.IsNullOrEmpty(variableId))
        {
          throw ExceptionHandler.CreateUserException(ErrorCode.InvalidArgument, null);
        }

        strJsonQuery = DasHelper.PreviewQuery(variableId, queryStatement, multipleRows);

        return strJsonQuery;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Gets the SQL Database column(s) information for a given table name or a view name using a session variable to fetch 
    /// the connection string
    /// </summary>
    /// <param name="sessionId">User session identifier</param>
    /// <param name="variableId">The variableId of the Session-Variable that has the connection string</param>
    /// <param name="objectName">Table or view name</param>
    /// <param name="objectType">Object Type can be only a table or a view (DASObjectType.Table or DASObjectType.View)</param>
    /// <returns>The Column Information for a table or a view</returns>
    public DASFieldCollection GetDasFieldInfoUsingSessionVariable(string sessionId, string variableId, string objectName, DASObjectType objectType)
    {
      DASFieldCollection dasFieldCollection = null;
      try
      {
        this.ValidateSession(sessionId);
        string value = this.GetSessionVariableValue(sessionId, variableId);

        if (string.IsNullOrEmpty(value))
        {
          throw ExceptionHandler.CreateUserException(ErrorCode.SessionVariableNotFound, null);
        }

        dasFieldCollection = new DASEngine().GetFieldInfo(value, objectName, objectType);

        return dasFieldCollection;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Return a DAS Object Collection class containing the objects (stored procedures, tables, views and 
    /// procedure names) for a database using a session variable for the connection string
    /// </summary>
    /// <param name="sessionId">User session identifier</param>
    /// <param name="variableId">The variableId of the Session-Variable that has the connection string</param>
    /// <param name="dasObjectType">The DAS Object Type Enum, Stored Procedure, Tables, Views or Procedure names</param>
    /// <returns>A DASObjectCollection class</returns>
    public DASObjectCollection GetDASDatabaseInfoUsingSessionVariable(string sessionId, string variableId, DASObjectType dasObjectType)
    {
      DASObjectCollection dasObjectCollection = new DASObjectCollection();
      try
      {
        this.ValidateSession(sessionId);
        string value = this.GetSessionVariableValue(sessionId, variableId);

        if (string.IsNullOrEmpty(value))
        {
          throw ExceptionHandler.CreateUserException(ErrorCode.SessionVariableNotFound, null);
        }

        var objectNames = new DASEngine().GetDatabaseInfo(value, dasObjectType);
        foreach (var s in objectNames)
        {
          var dasObject = new DASObject();
          dasObject.Name = s.ToString();
          dasObjectCollection.Add(dasObject);
        }

        return dasObjectCollection;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Return a DAS Parameter Collection class containing the Parameters names, columns, IN/OUT, DataType, Size 
    /// and Precision for an Stored Procedure using a session variable for the connection string
    /// </summary>
    /// <param name="sessionId">User session identifier</param>
    /// <param name="variableId">The variableId of the Session-Variable that has the connection string</param>
    /// <param name="procedureName">Name of the Stored Procedure</param>
    /// <returns>A DASParamCollection class</returns>
    public DASParamCollection GetDASParameterInfoUsingSessionVariable(string sessionId, string variableId, string procedureName)
    {
      DASParamCollection dasParameterCollection = new DASParamCollection();
      try
      {
        this.ValidateSession(sessionId);
        string value = this.GetSessionVariableValue(sessionId, variableId);

        if (string.IsNullOrEmpty(value))
        {
          throw ExceptionHandler.CreateUserException(ErrorCode.SessionVariableNotFound, null);
        }

        // Invoke the DAS Engine to retrive parameter information
        dasParameterCollection = new DASEngine().GetParameterInfo(value, procedureName);

        return dasParameterCollection;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Return a the first row (one row) of a SELECT or EXECSQL query statement using the Session Variable to fetch the connection string
    /// </summary>
    /// <param name="sessionId">User session identifier</param>
    /// <param name="variableId">The variableId of the Session-Variable that has the connection string</param>
    /// <param name="queryStatement">Any query EXECSQL inline select statement </param>
    /// <param name="multipleRows">Whether more than one row is returned</param>
    /// <returns>The query results as a JSON string. </returns>
    public string PreviewQueryResultsUsingSessionVariable(string sessionId, string variableId, string queryStatement, bool multipleRows)
    {
      string strJsonQuery = string.Empty;
      try
      {
        // Validate if the user has the Right Permissions to Execute the CEDASPreviewQuery method
        this.ValidateSession(sessionId, AclType.KDSSecurity, PermissionType.Execute);
        string value = this.GetSessionVariableValue(sessionId, variableId);

        if (string.IsNullOrEmpty(value))
        {
          throw ExceptionHandler.CreateUserException(ErrorCode.SessionVariableNotFound, null);
        }

        strJsonQuery = DasHelper.PreviewQuery(value, queryStatement, multipleRows);

        return strJsonQuery;
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    private Session ValidateSession(string sessionId,
      AclType aclType = AclType.InitialAclType,
      PermissionType permissionToCheck = PermissionType.InitialValue)
    {
      Session userSession = null;
      using (var channelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
      {
        var userService = channelFactory.CreateChannel();
        userSession = userService.ValidateSession(
          sessionId,
          false,
          aclType,
          permissionToCheck,
          LogOnProtocol.IntegrationServices,
          false);
      }

      return userSession;
    }

    private string GetServerVariableValue(string sessionId, string variableId)
    {
      string serverVariableValue;
      using (var channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
      {
        var serverService = channelFactory.CreateChannel();
        var serverVariable = serverService.GetServerVariableValue(sessionId, variableId);

        serverVariableValue = Convert.ToString(serverVariable.Value, CultureInfo.InvariantCulture);
      }

      return serverVariableValue;
    }

    private string GetSessionVariableValue(string sessionId, string variableId)
    {
      string sessionVariableValue;
      using (var channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
      {
        var serverService = channelFactory.CreateChannel();
        var sessionVariable = serverService.GetSessionVariableById(sessionId, variableId);

        sessionVariableValue = Convert.ToString(sessionVariable.Value, CultureInfo.InvariantCulture);
      }

      return sessionVariableValue;
    }
  }
}
