/*
 * Validation kinds. Formatting, SingleField, MultiField and MultiFieldColumn hold 0 to 3 and carry
 * DescriptionAttribute texts. Every later member aliases one of them, except Extraction, which is
 * 9.
 */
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
        /// <summary>
        /// BusinessRule and MultiFieldBusinessRule equal MultiField (2), and BusinessRuleColumn and
        /// DocClassMultiFieldTableRule equal MultiFieldColumn (3). DocClassBusinessRule equals
        /// Formatting (0), not MultiField.
        /// </summary>
        [EnumMember]
        BusinessRule = MultiField,
        [EnumMember]
        BusinessRuleColumn = MultiFieldColumn,
        [EnumMember]
        DocClassBusinessRule = Formatting,
        [EnumMember]
        DocClassMultiFieldTableRule = MultiFieldColumn,
        [EnumMember]
        DocClassSingleFieldRule = SingleField,
        [EnumMember]
        Extraction = 9,
        [EnumMember]
        Formatter = Formatting,
        [EnumMember]
        MultiFieldBusinessRule = MultiField,
        /// <summary>
        /// Single, SingleFieldBusinessRule, SingleFieldRule and DocClassSingleFieldRule all equal
        /// 1, so Enum.ToString on 1 may return any of these names.
        /// </summary>
        [EnumMember]
        Single = SingleField,
        [EnumMember]
        SingleFieldBusinessRule = SingleField,
        [EnumMember]
        SingleFieldRule = SingleField,
        [EnumMember]
        Format = Formatting,
    }
}
