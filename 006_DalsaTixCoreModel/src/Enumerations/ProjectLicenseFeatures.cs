using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This is a flags enum used to represent the different ML project licensed options.
    /// </summary>
    [Flags]
    [DataContract]
    public enum ProjectLicenseFeatures
    {
        /// <summary>
        /// Equivalent to none of the values being set.
        /// </summary>
        [EnumMember]
        None = 0b0,

        /// <summary>
        /// Licnesd to use the field reader option
        /// </summary>
        [EnumMember]
        A2IAFieldReader = 0b1,

        /// <summary>
        /// Licnesd to use the A2ia check reader option
        /// </summary>
        [EnumMember]
        A2IACheckReader = 0b10,

        /// <summary>
        /// Licnesd to use the document reader option
        /// </summary>
        [EnumMember]
        A2IADocumentReader = 0b100,

        /// <summary>
        /// Licnesd to use the arabic reader option
        /// </summary>
        [EnumMember]
        Arabic = 0b1000,

        /// <summary>
        /// Licnesd to use the barcode reader option
        /// </summary>
        [EnumMember]
        Barcode = 0b10000,

        /// <summary>
        /// Licnesd to use the clarity option
        /// </summary>
        [EnumMember]
        Clarity = 0b100000,

        /// <summary>
        /// Licnesd to use wordlwide check reader option
        /// </summary>
        [EnumMember]
        CheckProcessingWorldwide = 0b1000000,

        /// <summary>
        /// Licnesd to use the US high-accuracy checks option
        /// </summary>
        [EnumMember]
        CheckProcessingUsHighAccuracy = 0b10000000,

        /// <summary>
        /// Licnesd to use the check usability option
        /// </summary>
        [EnumMember]
        CheckUsability = 0b100000000,

        /// <summary>
        /// Licnesd to use cursive handprint
        /// </summary>
        [EnumMember]
        CursiveHandprint = 0b1000000000,

        /// <summary>
        /// Licnesd to use cursive Document libraries
        /// </summary>
        [EnumMember]
        DocumentLibraries = 0b10000000000,

        /// <summary>
        /// Licnesd to use Azure Recognition With Tungsten Key
        /// </summary>
        [EnumMember]
        AzureRecognitionWithTungstenKey = 0b100000000000,

        /// <summary>
        /// Licnesd to use to Premium document types
        /// </summary>
        [EnumMember]
        PremiumDocumentType = 0b1000000000000,

        /// <summary>
        /// Check recognition.
        /// </summary>
        [EnumMember]
        Checkbox = 0b10000000000000,

        /// <summary>
        /// Handprint (ICR) field recognition.
        /// </summary>
        [EnumMember]
        Icr = 0b100000000000000,

        /// <summary>
        /// Logo recognition.
        /// </summary>
        [EnumMember]
        Logo = 0b1000000000000000,

        /// <summary>
        /// Imaging without transformation.
        /// </summary>
        [EnumMember]
        KtaImaging = 0b10000000000000000,
    }
}
