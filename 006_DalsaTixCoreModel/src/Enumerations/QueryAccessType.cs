using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// To indicate query access type.
    /// </summary>
    [DataContract]
    public enum QueryAccessType
    {
        /// <summary>
        /// If all queries are selected.
        /// </summary>
        [EnumMember]
        All = 0,

        /// <summary>
        /// If privately restricted queries are selected.
        /// </summary>
        [EnumMember]
        Private = 1,

        /// <summary>
        /// If public queries are selected.
        /// </summary>
        [EnumMember]
        Public = 2
    }
}
