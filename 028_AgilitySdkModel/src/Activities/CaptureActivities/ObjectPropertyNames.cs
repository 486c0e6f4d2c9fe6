/*
 * Holds a fixed set of string constants, each with a value that spells exactly its own name, so
 * code can refer to these property names through checked identifiers instead of repeating
 * literals.
 */
namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    /// <summary>
    /// The property names that the capture activities raise in their property change notifications.
    /// </summary>
    public static class ObjectPropertyNames
    {
        /// <summary>
        /// Being const, each value is copied into calling assemblies when they compile, so changing
        /// a value takes effect there only after they are rebuilt.
        /// </summary>
        public const string AfterScanEvent = "AfterScanEvent";

        public const string AllowCompletionOnlyWhenNoRejectedItems = "AllowCompletionOnlyWhenNoRejectedItems";

        public const string AllowRotateReorderImportedImages = "AllowRotateReorderImportedImages";

        public const string AllowSplitMergeDeleteImportedDocument = "AllowSplitMergeDeleteImportedDocument";

        public const string AutoNavigateToRejectedItems = "AutoNavigateToRejectedItems";

        public const string ClassificationGroup = "ClassificationGroup";

        public const string DefaultDisplayPageRendition = "DefaultDisplayPageRendition";

        public const string DefaultScanVrsProfile = "DefaultScanVrsProfile";

        public const string InheritDocumentModifySettings = "InheritDocumentModifySettings";

        public const string PageRenditionLevel = "PageRenditionLevel";

        public const string SaveScannedImageAsPageRendition = "SaveScannedImageAsPageRendition";

        public const string ScannedImagePageRendition = "ScannedImagePageRendition";

        /// <summary>
        /// The names run in alphabetical order, so a new one fits in at its place in that order.
        /// </summary>
        public const string SeparationProfile = "SeparationProfile";
    }
}
