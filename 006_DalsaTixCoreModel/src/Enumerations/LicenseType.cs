namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines LicenseTypes
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "ok")]
    public enum LicenseType
    {
        /// <summary>
        /// The numbers are explicit codes and are not in order. Match members by name or value,
        /// never by position. The default value 0 is not a member.
        /// </summary>
        [EnumMember]
        Full = 99,

        [EnumMember]
        FullUserReserve = 3001,

        [EnumMember]
        ConcurrentLimitedUsers = 569,

        [EnumMember]
        PageVolume = 106,

        [EnumMember]
        PageVolumeReserve = 107,

        [EnumMember]
        TransformationPageVolume = 108,

        [EnumMember]
        TransformationPageVolumeReserve = 109,

        /// <summary>
        /// OnPremiseMultiTenancy is 13002. The hosted tiers below use the range 13037 to 13039.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "ok")]
        [EnumMember]
        OnPremiseMultiTenancy = 13002,

        /// <summary>
        /// NEW Encompasses all LLM operations (data extraction, classification, data anonymization, model tuning, data index, predict)
        /// </summary>
        [EnumMember]
        LLMTokenVolume = 116,

        /// <summary>
        /// Standard tier for Hosted Licensing
        /// </summary>
        [EnumMember]
        StandardTier = 13037,

        /// <summary>
        /// Enterprise tier for Hosted Licensing
        /// </summary>
        [EnumMember]
        EnterpriseTier = 13038,

        /// <summary>
        /// Advance tier for Hosted Licensing
        /// </summary>
        [EnumMember]
        AdvanceTier = 13039,
        [EnumMember]
        MobileSDK = 13040,
        [EnumMember]
        TaldeRoFeatureLicenses_LLMPageVolumeLicense = LLMTokenVolume,
        [EnumMember]
        TaldeRoFeatureLicenses_MultitenantIdSystem = OnPremiseMultiTenancy,
        [EnumMember]
        TaldeRoFeatureLicenses_PageVolumeLicense = PageVolume,
        [EnumMember]
        TaldeRoFeatureLicenses_PageVolumeReserveLicense = PageVolumeReserve,
        [EnumMember]
        TaldeRoFeatureLicenses_SystemUser = Full,
        [EnumMember]
        TaldeRoFeatureLicenses_TransformationPageVolumeLicense = TransformationPageVolume,
        [EnumMember]
        TaldeRoFeatureLicenses_TransformationPageVolumeReserveLicense = TransformationPageVolumeReserve,
    }
}
