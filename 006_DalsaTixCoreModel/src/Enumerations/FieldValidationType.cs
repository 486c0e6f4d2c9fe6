using System.ServiceModel;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// FieldValidationType
    /// </summary>
    [DataContract]
    public enum FieldValidationType
    {
        /// <summary>
        /// The Description text matches the member name. Values are pinned 0 to 3.
        /// </summary>
        [EnumMember]
        [Description("Formatting")]
        Formatting = 0,
        [EnumMember]
        [Description("SingleField")]
        SingleField = 1,
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "needed")]
        [EnumMember]
        [Description("MultiField")]
        MultiField = 2,
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "needed")]
        [EnumMember]
        [Description("MultiFieldColumn")]
        MultiFieldColumn = 3,
        [EnumMember]
        BusinessRule = 4,
        [EnumMember]
        BusinessRuleColumn = 5,
        [EnumMember]
        DocClassBusinessRule = 6,
        [EnumMember]
        DocClassMultiFieldTableRule = 7,
        [EnumMember]
        DocClassSingleFieldRule = 8,
        [EnumMember]
        Extraction = 9,
        [EnumMember]
        Formatter = 10,
        [EnumMember]
        MultiFieldBusinessRule = 11,
        [EnumMember]
        Single = 12,
        [EnumMember]
        SingleFieldBusinessRule = 13,
        [EnumMember]
        SingleFieldRule = 14,
        [EnumMember]
        Format = 15,
    }
}
