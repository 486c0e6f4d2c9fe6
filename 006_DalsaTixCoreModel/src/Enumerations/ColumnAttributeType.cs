using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies attribute type
    /// </summary>
    [DataContract]
    public enum ColumnAttributeType
    {
        /// <summary>
        /// Nullable
        /// </summary>
        [EnumMember]
        Nullable,
        /// <summary>
        /// Not null
        /// </summary>
        [EnumMember]
        NotNullable
    }
}
