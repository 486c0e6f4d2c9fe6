using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the RejectDocumentsOnExceptions type of a Package. 
    /// </summary>
    [DataContract]
    public enum RejectDocumentsOnExceptionsType
    {
        /// <summary>
        /// Represents RejectDocumentsOnExceptions type will avail system wide auto reject feature settings
        /// </summary>
        [EnumMember]
        UseSystemLevelSetting = 0,

        /// <summary>
        /// Represents RejectDocumentsOnExceptions type enabled
        /// </summary>
        [EnumMember]
        Enabled = 1,

        /// <summary>
        /// Represents RejectDocumentsOnExceptions type Disabled
        /// </summary>
        [EnumMember]
        Disabled = 2,
    }
}
