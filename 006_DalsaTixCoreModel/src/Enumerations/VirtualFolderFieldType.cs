using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Virtual Folder Field types, mapped to System.Reflection.SafeTypeCode
    /// </summary>
    // System.Reflection.SafeTypeCode = 0 => Empty = 1
    // System.Reflection.SafeTypeCode = Single element(0) dropped => 1 - (n-1) not mapped
    [DataContract] 
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "Valid ..")]
    public enum VirtualFolderFieldType
    {
        /// <summary>
        /// Boolean           
        /// </summary>        
        [EnumMember]
        Bool = 1,
        /// <summary>
        /// Byte
        /// </summary>
        [EnumMember]
        Byte,
        /// <summary>
        /// Currency (Decimal optional)
        /// </summary>
        [EnumMember]
        Currency,
        /// <summary>
        /// Date
        /// </summary>
        [EnumMember]
        Date,
        /// <summary>
        /// Decimal
        /// </summary>
        [EnumMember]
        Decimal,
        /// <summary>
        /// Double
        /// </summary>
        [EnumMember]
        Double,
        /// <summary>
        /// Float
        /// </summary>
        [EnumMember]
        Float,
        /// <summary>
        /// Long
        /// </summary>
        [EnumMember]
        Long,
        /// <summary>
        /// Short
        /// </summary>
        [EnumMember]
        Short,
        /// <summary>
        /// String
        /// </summary>      
        [EnumMember]
        String,
        /// <summary>
        /// Nullable Date; Pseudo Code!! Currently not mapped to System.Reflection.SafeTypeCode
        /// </summary>  
        [EnumMember]
        NullableDate,
        /// <summary>
        /// Nullable String; Pseudo Code!! Currently not mapped to System.Reflection.SafeTypeCode
        /// </summary>
        [EnumMember]
        NullableString
    };
}
