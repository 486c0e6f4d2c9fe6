using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// To indicate query display type.
    /// </summary>
    [DataContract]
    public enum QueryDisplayType
    {
        /// <summary>
        /// For dropdown list of queries.
        /// </summary>
        [EnumMember]
        DropDown = 0,

        /// <summary>
        /// For tree view list of queries.
        /// </summary>
        [EnumMember]
        TreeView = 1,
        [EnumMember]
        Classic = 2,
        [EnumMember]
        Expanded = 3,
    }
}
