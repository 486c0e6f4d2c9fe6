using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Database connection types
    /// </summary>
    [DataContract]
    public enum DASConnectionType
    {
        /// <summary>
        /// Use native SqlServer driver for connecting.
        /// </summary>
        [EnumMember]
        SqlServer,

        /// <summary>
        /// Use OleDB driver for connecting.
        /// </summary>
        [EnumMember]
        OleDb,

        /// <summary>
        /// Use Odbc driver for connecting.
        /// </summary>
        [EnumMember]
        Odbc,

        // The names the DAS repository and helper give the three kinds of connection.
        Sql = SqlServer,
        SqlClient = SqlServer,
        MSModel = SqlServer,
        Ole = OleDb,
        OleDB = OleDb,
        OdbcDsn = Odbc,
        NativeOracle = Odbc
    }
}
