// ReSharper disable once CheckNamespace
namespace DalsaTix.Core.Das
{
    #region Using Directives

    using System.Collections;
    using System.Data;

    using DalsaTix.Core.Model.DAS;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;

    #endregion

    #region DasReader (Class)
    /// <summary>
    /// Reads the schema of a data source and runs statements on it for the DAS engine, through the DAS repository.
    /// </summary>
    public class DasReader
    {
        /// <summary>
        /// Gets the columns of a table or view.
        /// </summary>
        public DASFieldCollection RetrieveFieldInfo(string connectionString, string objectName, DASObjectType dasObjectType)
        {
            return RepositoryFactory.CreateDASRepository().RetrieveFieldInfo(connectionString, objectName, dasObjectType);
        }

        /// <summary>
        /// Gets the primary key columns of a table or view.
        /// </summary>
        public ArrayList RetrievePKColsInfo(string connectionString, string objectName, DASObjectType dasObjectType)
        {
            return RepositoryFactory.CreateDASRepository().RetrievePKColsInfo(connectionString, objectName, dasObjectType);
        }

        /// <summary>
        /// Gets the identity columns of a table or view.
        /// </summary>
        public ArrayList RetrieveIdColsInfo(string connectionString, string objectName, DASObjectType dasObjectType)
        {
            return RepositoryFactory.CreateDASRepository().RetrieveIDColsInfo(connectionString, objectName, dasObjectType);
        }

        /// <summary>
        /// Gets the parameters of a stored procedure.
        /// </summary>
        public DASParamCollection RetrieveParameterInfo(string connectionString, string procedureName)
        {
            return RepositoryFactory.CreateDASRepository().RetrieveParameterInfo(connectionString, procedureName);
        }

        /// <summary>
        /// Gets the objects of the given type in the data source.
        /// </summary>
        public DASObjectCollection RetrieveDatabaseInfo(string connectionString, DASObjectType objectType)
        {
            return RepositoryFactory.CreateDASRepository().RetrieveDatabaseInfo(connectionString, objectType);
        }

        /// <summary>
        /// Runs a query with its parameter values.
        /// </summary>
        public DataSet ExecuteQuery(string connectionString, bool isMultipleRows, string queryStatement, DASParamValueCollection dasParamValues)
        {
            return RepositoryFactory.CreateDASRepository().ExecuteQuery(connectionString, isMultipleRows, queryStatement, dasParamValues);
        }

        /// <summary>
        /// Runs an insert, update or delete statement with its parameter values.
        /// </summary>
        public int ExecuteNonQuery(string connectionString, string sqlStatement, DASParamValueCollection dasParamValues)
        {
            return RepositoryFactory.CreateDASRepository().ExecuteNonQuery(connectionString, sqlStatement, dasParamValues);
        }

        /// <summary>
        /// Runs a stored procedure and returns its result sets; the values of its output parameters come back in outputParametersList.
        /// </summary>
        public ArrayList ExecuteSPForResults(string connectionString, string procedureXml, string procedureName, out DASParamValueCollection outputParametersList)
        {
            outputParametersList = null;
            return RepositoryFactory.CreateDASRepository().ExecuteSPForResults(connectionString, procedureXml, procedureName, ref outputParametersList);
        }
    }
    #endregion
}
