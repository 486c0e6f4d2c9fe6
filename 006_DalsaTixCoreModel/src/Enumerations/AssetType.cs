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
        [EnumMember]
        CCMPackage = 14,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Assembly = 15,
        [EnumMember]
        ImageAsset = 16,
        [EnumMember]
        Png = 17,
        [EnumMember]
        Asset = 18,
        [EnumMember]
        Binary = 19,
        [EnumMember]
        CCMPack = 20,
        [EnumMember]
        CaptureFormatter = 21,
        [EnumMember]
        Data = 22,
        [EnumMember]
        Document = 23,
        [EnumMember]
        DocumentComponentPack = 24,
        [EnumMember]
        DocumentTemplate = 25,
        [EnumMember]
        ExportConnector = 26,
        [EnumMember]
        File = 27,
        [EnumMember]
        Generic = 28,
        [EnumMember]
        Miscellaneous = 29,
        [EnumMember]
        MiscellaneousFiles = 30,
        [EnumMember]
        Package = 31,
        [EnumMember]
        ProcessBenchmark = 32,
        [EnumMember]
        Report = 33,
        [EnumMember]
        Txt = 34,
        [EnumMember]
        WordTemplate = 35,
        [EnumMember]
        AssetTypeImage = Image,
        [EnumMember]
        CSSFile = StyleSheet,
        [EnumMember]
        CommonCSS = 38,
        [EnumMember]
        Dataset = 39,
        [EnumMember]
        Design = 40,
        [EnumMember]
        DocumentTemplates = Template,
        [EnumMember]
        DotNetComponent = 42,
        [EnumMember]
        DotNetdll = DotNetAssembly,
        [EnumMember]
        Font = 44,
        [EnumMember]
        FormFormat = 45,
        [EnumMember]
        FormImage = Image,
        [EnumMember]
        KeywordListing = 47,
        [EnumMember]
        Other = 48,
        [EnumMember]
        Script = 49,
        [EnumMember]
        Style = 50,
    }
}
