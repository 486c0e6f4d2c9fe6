/*
 * Names each kind of item a retention policy can fail to remove.
 * GetRetentionPolicyFailureTypeDescription starts each failure message with the member's
 * Description text, read through EnumDescriptor.GetDescription, and appends any naming values
 * after a colon. EnumMember puts each value into the data contract. Numbering starts at 1, so the
 * default value 0 names no member.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DalsaTix.Common.RetentionPolicy
{
    /// <summary>
    /// The kind of item a retention policy failed to remove.
    /// </summary>
    [DataContract]
    public enum RetentionPolicyFailureEntryType
    {
        /// <summary>
        /// For example, Job with the value "42" gives "Job: 42", and Job with no values gives just
        /// "Job".
        /// </summary>
        [Description("Job")]
        [EnumMember]
        Job = 1,

        [Description("Process")]
        [EnumMember]
        Process = 2,

        /// <summary>
        /// The Description text is spaced, so messages show "Business Rule", not the member name.
        /// </summary>
        [Description("Business Rule")]
        [EnumMember]
        BusinessRule = 3,

        [Description("Form")]
        [EnumMember]
        Form = 4,

        [Description("Internal User")]
        [EnumMember]
        InternalUser = 5,

        [Description("External User")]
        [EnumMember]
        ExternalUser = 6,

        [Description("Classification Group")]
        [EnumMember]
        ClassificationGroup = 7,

        [Description("Extraction Group")]
        [EnumMember]
        ExtractionGroup = 8,

        [Description("Folder Type")]
        [EnumMember]
        FolderType = 9,

        [Description("Document")]
        [EnumMember]
        Document = 10,

        [Description("Activity Variant")]
        [EnumMember]
        ActivityVariant = 11,

        [Description("Data Model")]
        [EnumMember]
        DataModel = 12,

        [Description("Package")]
        [EnumMember]
        Package = 13,

        [Description("Test Suite")]
        [EnumMember]
        TestSuite = 14,

        [Description("Quick App")]
        [EnumMember]
        QuickApp = 15,

        [Description("Skin")]
        [EnumMember]
        Skin = 16,

        [Description("Pack")]
        [EnumMember]
        Pack = 17,

        [Description("Audit")]
        [EnumMember]
        Audit = 18,

        /// <summary>
        /// A new kind must take the next free number and carry both attributes, or its message
        /// shows no kind text.
        /// </summary>
        [Description("Folder")]
        [EnumMember]
        Folder = 19
    }
}
