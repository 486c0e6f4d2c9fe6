namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// AutomaticType, This is mostly used for capture
    /// capture off = off
    /// capture on = on
    /// capture capture = can be capture, can be export.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "ok")]
    public enum AutomaticType
    {
        /// <summary>
        /// Off, Simple render, No Image Manipulate.
        /// </summary>
        [EnumMember]
        Off,

        /// <summary>
        /// On, Convert to common format, don't apply any image manipulation.
        /// </summary>
        [EnumMember]
        On,

        /// <summary>
        /// Capture Pipeline.
        /// Apply Reanalysis, Show despeckle GUI, Load Imaging Recipes, Apply Auto Rotate, Apply Autocrop.
        /// </summary>
        [EnumMember]
        Capture,

        /// <summary>
        /// Capture Pipeline, With Exporting.
        /// Apply Dual Stream, Load JBIG recipes, Apply Compression, Apply Encryption.
        /// </summary>
        [EnumMember]
        Export,
        [EnumMember]
        MicroWork,
        [EnumMember]
        NotAutomated,
        [EnumMember]
        Userless,
        [EnumMember]
        DataDriven,
    }
}
