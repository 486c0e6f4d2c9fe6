using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration for the import task type
    /// </summary>
    [DataContract]
    public enum PackageImportType
    {
        /// <summary>
        /// All items in the package
        /// </summary>
        [EnumMember]
        All,
        /// <summary>
        /// Process package
        /// </summary>
        [EnumMember]
        Process,
        /// <summary>
        /// Form package
        /// </summary>
        [EnumMember]
        Form,
        /// <summary>
        /// Legacy PAC package
        /// </summary>
        [EnumMember]
        LegacyPac,
        /// <summary>
        /// Business Alert Package
        /// </summary>
        [EnumMember]
        BusinessAlert,
        /// <summary>
        /// Business Target Package
        /// </summary>
        [EnumMember]
        BusinessTarget,
        /// <summary>
        /// Business Event Package
        /// </summary>
        [EnumMember]
        BusinessEvent,

        /// <summary>
        /// The values from here on are taken by position too, so new import types belong at the end
        /// to keep earlier numbers unchanged.
        /// </summary>
        [EnumMember]
        WorkAllocationRule,
        /// <summary>
        /// Localisation Strings - not reflected in PackageType enum
        /// </summary>
        [EnumMember]
        LocalisationStrings,

        /// <summary>
        /// Report, Dashboard and SpaPackage follow on in sequence.
        /// </summary>
        [EnumMember]
        Report,

        [EnumMember]
        Dashboard,

        [EnumMember]
        SpaPackage,

        /// <summary>
        /// Xpdl sits after SpaPackage and before TestSuite; moving it changes both numbers.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl",
            Justification = "ok")]
        [EnumMember]
        Xpdl,

        [EnumMember]
        TestSuite,
        [EnumMember]
        LegacyAssetsFolder,
        [EnumMember]
        LegacyAssetsPackage,
        [EnumMember]
        Normal,
        [EnumMember]
        Spa,
        [EnumMember]
        Unknown,
        [EnumMember]
        ProcessAndForm,
    }
}
