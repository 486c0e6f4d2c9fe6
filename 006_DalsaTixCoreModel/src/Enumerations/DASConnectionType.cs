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
        [EnumMember]
        Sql = SqlServer,
        [EnumMember]
        SqlClient = SqlServer,
        [EnumMember]
        MSModel = SqlServer,
        [EnumMember]
        Ole = OleDb,
        [EnumMember]
        OleDB = OleDb,
        [EnumMember]
        OdbcDsn = Odbc,
        [EnumMember]
        NativeOracle = Odbc
    }
}
