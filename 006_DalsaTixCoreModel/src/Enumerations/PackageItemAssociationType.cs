/*
 * Gives each package item association type a short code in one place, so callers can store and
 * compare ItemType values without casting. The first group copies the PackageItemType numbers by
 * cast, and the second is a run of literal numbers, one per type.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Item types of a PackageItemAssociation, as its short ItemType values. Types the package
    /// tables know have their PackageItemType value (the item_type of I_PackageDescItem); the
    /// others have values of their own above that range.
    /// </summary>
    public static class PackageItemAssociationType
    {
        /// <summary>
        /// Being const, each value is copied into calling assemblies at compile time, so a change
        /// to PackageItemType reaches them only when they are rebuilt. A PackageItemType value
        /// outside the short range would stop this from compiling.
        /// </summary>
        public const short Process = (short)PackageItemType.Process;
        public const short Form = (short)PackageItemType.Form;
        public const short BusinessRule = (short)PackageItemType.BusinessRule;
        public const short Category = (short)PackageItemType.Category;
        public const short FormTemplate = (short)PackageItemType.FormTemplate;
        public const short ExtractionGroup = (short)PackageItemType.ExtractionGroup;
        public const short ClassificationGroup = (short)PackageItemType.ClassificationGroup;
        public const short Asset = (short)PackageItemType.Asset;
        /// <summary>
        /// The name is singular here, while the PackageItemType member it copies is plural.
        /// </summary>
        public const short GlobalVariable = (short)PackageItemType.GlobalVariables;
        public const short PdfGenerationProfile = (short)PackageItemType.PdfProfile;
        public const short DocumentConversionProfile = (short)PackageItemType.DocumentConversionProfile;
        public const short BarcodePatchcodeProfile = (short)PackageItemType.BarcodePatchcodeProfile;
        public const short CaptureControlLayout = (short)PackageItemType.CaptureControlLayout;
        public const short ChecklistItem = (short)PackageItemType.ChecklistItem;
        public const short ChecklistTemplate = (short)PackageItemType.ChecklistTemplate;
        /// <summary>
        /// The name differs from its source member, GlobalFieldValidator, so a search by either
        /// name alone misses the other.
        /// </summary>
        public const short FieldValidator = (short)PackageItemType.GlobalFieldValidator;
        public const short RegularExpression = (short)PackageItemType.RegularExpression;
        /// <summary>
        /// Each literal from here on needs a number that no PackageItemType member uses, since a
        /// shared number would make two item types indistinguishable in ItemType.
        /// </summary>
        public const short User = 96;
        public const short Data = 97;
        public const short Role = 98;
        public const short Group = 99;
        public const short FormLibrary = 100;
        public const short FormAssembly = 101;
        public const short FormXslTransform = 102;
        public const short FormLocalizationResource = 103;
        public const short Webservice = 104;
        public const short TemplateSkin = 105;
        public const short ImageProcessingProfile = 106;
        public const short MatchingFunctionRule = 107;
        public const short SmartDocumentType = 108;
        public const short ExtractionProfile = 109;
        public const short AuthenticationProviders = 110;
        public const short ExportConnectors = 111;
        public const short DataManipulators = 112;
        public const short Device = 113;
        public const short SecurityTokenSet = 114;
        public const short DocumentType = 115;
        public const short Tag = 116;
        public const short CloudProvider = 117;
        public const short SeparationProfile = 118;
        /// <summary>
        /// This is the highest literal, 119; the values 96 through 119 are each used once, with no
        /// gaps.
        /// </summary>
        public const short DeviceProfile = 119;
    }
}
