using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model
{
    /// <summary>
    /// An enum containing mode of operation based on which Composer is opened
    /// </summary>
    [DataContract]
    public enum CCMModeOfOperation
    {
        /// <summary>
        /// Open composer in Compose Mode
        /// </summary>
        [EnumMember]
        Compose = 0,

        /// <summary>
        /// Open composer in Review Mode
        /// </summary>
        [EnumMember]
        Review = 1,

        /// <summary>
        /// Open composer in Rerun Mode
        /// </summary>
        [EnumMember]
        Rerun = 2
    }

    /// <summary>
    /// An enum containing available distribution types in Composer
    /// </summary>
    [DataContract]
    public enum CCMDistributionType
    {
        /// <summary>
        /// None
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Email
        /// </summary>
        [EnumMember]
        Email = 1,
        
		/// <summary>
        /// Print
        /// </summary>
        [EnumMember]
        Print = 2,

        /// <summary>
        /// Portal
        /// </summary>
        [EnumMember]
        Portal = 3
    }

    /// <summary>
    /// An enum containing available template types in Composer
    /// </summary>
    [DataContract]
    public enum CCMTemplateType
    {
        /// <summary>
        /// Document template
        /// </summary>
        [EnumMember]
        DocumentTemplate = 0,

        /// <summary>
        /// Document pack template
        /// </summary>
        [EnumMember]
        DocumentPackTemplate = 1,

        /// <summary>
        /// Letterbook
        /// </summary>
        [EnumMember]
        Letterbook = 2
    }
}
