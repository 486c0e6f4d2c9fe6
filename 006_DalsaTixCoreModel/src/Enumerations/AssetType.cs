namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// The <see cref="AssetType"/> of a server-side asset.
    /// </summary>
    /// <remarks>New flags should always be added to the end of the list to ensure compatibility with WCF serialization</remarks>
    [DataContract]
    public enum AssetType
    {
        /// <summary>
        /// HTML template.
        /// </summary>
        [EnumMember]
        Template,

        /// <summary>
        /// Image.
        /// </summary>
        [EnumMember]
        Image,

        /// <summary>
        /// Stylesheet.
        /// </summary>
        [EnumMember]
        StyleSheet,

        /// <summary>
        /// DotNet Assembly.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames",
            Justification =
                "NetAssembly Is A Different Type, But Has Quite A Meaningful Name That Should Not Be Modified DotNetAssembly."
        )]
        DotNetAssembly,

        /// <summary>
        /// Wizard page.
        /// </summary>
        [EnumMember]
        CustomPage,

        /// <summary>
        /// Miscellaneous file.
        /// </summary>
        [EnumMember]
        MiscellaneousFile,

        /// <summary>
        /// Document pack.
        /// </summary>
        [EnumMember]
        DocumentPack,

        /// <summary>
        /// Signature certificate.
        /// </summary>
        [EnumMember]
        SignatureCertificate,

        /// <summary>
        /// Test document.
        /// </summary>
        [EnumMember]
        ProcessTestDocument,

        /// <summary>
        /// Benchmark-document set.
        /// </summary>
        [EnumMember]
        BenchmarkSet,
        
        /// <summary>
        /// Certificate for digital sign and e-seal.
        /// </summary>
        [EnumMember]
        Certificate,
        [EnumMember] CustomHtml = 11,
        [EnumMember] EE_CSS = 12,
        [EnumMember] Stylesheet = 13,
        Asset = 14,
        Binary = 15,
        CCMPack = 16,
        CaptureFormatter = 17,
        Data = 18,
        Document = 19,
        DocumentComponentPack = 20,
        DocumentTemplate = 21,
        ExportConnector = 22,
        File = 23,
        Generic = 24,
        Miscellaneous = 25,
        MiscellaneousFiles = 26,
        Package = 27,
        ProcessBenchmark = 28,
        Report = 29,
        Txt = 30,
        WordTemplate = 31,
    }
}
