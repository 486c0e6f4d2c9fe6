using System;
using System.Collections;
using DalsaTix.Core.Model.DAS;
using DalsaTix.Core.Model.Enumerations;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Exposes all methods required to perform Data Action Service opertions
    /// </summary>
    public interface IDASRepository
    {
        /// <summary>
        /// Retrieves the Data Action Service field information 
        /// </summary>
        /// <param name="connectionString">Connection String</param>
        /// <param name="objectName">Database Object Name</param>
        /// <param name="dasObjectType">Database Object Type</param>
        /// <returns>Database Action Service field information</returns>
        DASFieldCollection RetrieveFieldInfo(string connectionString, string objectName, DASObjectType dasObjectType);

        /// <summary>
        /// Retrieve primary key information for given database object
        /// </summary>
        /// <param name="connectionString">SQL Server Connection String</param>
        /// <param name="objectName">User specified database object name</param>
        /// <param name="dasObjectType">User specified database object type</param>
        /// <returns>List of primary keys</returns>
        ArrayList RetrievePKColsInfo(string connectionString, string objectName, DASObjectType dasObjectType);

        /// <summary>
        /// Retrieve identity column information from database object
        /// </summary>
        /// <param name="connectionString">SQL Server connection string</param>
        /// <param name="objectName">User specified database object name</param>
        /// <param name="dasObjectType">User specified database object type</param>
        /// <returns>List of identity columns</returns>
        ArrayList RetrieveIDColsInfo(string connectionString, string objectName, DASObjectType dasObjectType);

        /// <summary>
        /// Retrieves the parameter information of a stored procedure
        /// </summary>
        /// <param name="connectionString">Connection String</param>
        /// <param name="procedureName">Stored Procedure Name</param>
        /// <returns>Parameter Information</returns>
        DASParamCollection RetrieveParameterInfo(string connectionString, string procedureName);

        /// <summary>
        /// Retrieves database information basedon the input and object type
        /// </summary>
        /// <param name="connectionString">Connection string</param>
        /// <param name="objectType">Type of object</param>
        /// <returns>Collection of database information</returns>
        DASObjectCollection RetrieveDatabaseInfo(string connectionString, DASObjectType objectType);

        /// <summary>
        /// Executes the input query
        /// </summary>
        /// <param name="connectionString">Connection string</param>
        /// <param name="isMultipleRows">Indicates if need to execute as multiple row query</param>
        /// <param name="queryStatement">Query to be executed</param>
        /// <param name="dasParamValues">Query parameters</param>
        /// <returns>Data corresponding to the input query</returns>
        DataSet ExecuteQuery(string connectionString, bool isMultipleRows, string queryStatement, DASParamValueCollection dasParamValues);

        /// <summary>
        /// Executes the update query
        /// </summary>
        /// <param name="connectionString">Connection String</param>
        /// <param name="sqlStatement">Update query to be executed</param>
        /// <param name="dasParamValues">Parameter values</param>
        /// <returns>Number of rows affected</returns>
        int ExecuteNonQuery(string connectionString, string sqlStatement, DASParamValueCollection dasParamValues);

        /// <summary>
        /// Executes the specified stored procedure.
        /// </summary>
        /// <param name="connectionString">Connection String</param>
        /// <param name="procedureXml">procedure Xml</param>
        /// <param name="procedureName">Stored Procedure name</param>
        /// <param name="outputParametersList">Collection of output parameter values</param>
        /// <returns>Procedure Results</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "this is Ok")]
        ArrayList ExecuteSPForResults(string connectionString, string procedureXml, string procedureName, ref DASParamValueCollection outputParametersList);
    }
}
