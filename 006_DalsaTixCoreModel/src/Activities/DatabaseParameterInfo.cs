using System.Data;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Database parameter information
    /// </summary>
    [DataContract]
    public class DatabaseParameterInfo
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DatabaseParameterInfo()
        {
            // The name starts empty rather than null, so callers can read it without a null check.
            ParameterName = string.Empty;
            // String is the default type until the caller sets one; the value stays null until
            // assigned.
            ParameterType = DbType.String;
            ParameterValue = null;
        }

        /// <summary>
        /// Name of the database parameter
        /// </summary>
        [DataMember]
        public string ParameterName { get; set; }

        /// <summary>
        /// Database type of the database parameter
        /// </summary>
        [DataMember]
        public DbType ParameterType { get; set; }

        /// <summary>
        /// Value of the database parameter
        /// </summary>
        [DataMember]
        public object ParameterValue { get; set; }
    }
}
