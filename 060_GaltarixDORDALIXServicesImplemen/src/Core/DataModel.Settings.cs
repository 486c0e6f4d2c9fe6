/*
 * Declares the serializable settings and index-field types that destinations carry, and turns scan
 * settings a user may change into extra index fields. DestinationOptionsXml holds a
 * ScanSettingsXml, an ExportSettingsXml and a list of DestinationField, and each field holds
 * DestinationFieldValue objects. ScanSettingsUserOverride.GetRuntimeFields copies a field list and
 * appends one "ScanSetting:"-named field per changeable scan setting. CacheFields then splits a
 * list by that prefix, and UncacheFields appends the saved scan-setting fields back onto another
 * list. The prefix is the only link between these three methods, so field names must keep it
 * intact between the calls.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Galtarix.DORDALIX.DataModel.Common.Settings.Export;
using Galtarix.DORDALIX.DataModel.Common.Settings.Image;
using Galtarix.DORDALIX.DataModel.Helpers;

namespace Galtarix.DORDALIX.DataModel.Common.Settings.Image
{
    /// <summary>
    /// Members have implicit values counting up from zero (Color is 0, ColorMode1BPP is 6), so
    /// inserting or reordering members changes the integer behind every later one, and an unset
    /// ColorMode property reads as Color.
    /// </summary>
    public enum ColorMode
    {
        Color,
        Grayscale,
        Mono,
        ColorDetect,
        AutoDetect,
        Automatic,
        ColorMode1BPP,
    }

    public enum ImageDpi
    {
        Disabled,
        Dpi100,
        Dpi200,
        Dpi300,
        Dpi400,
        DpiAdaptive,
        AutoDetect,
    }

    public enum SideMode
    {
        Undefined,
        Simplex,
        Duplex,
        DuplexSideMode,
    }

    public enum FileType
    {
        FileType_TIFF,
        FileType_PDF,
        FileType_JPEG,
        /// <summary>
        /// PDF is an alias with the same value as FileType_PDF (1), so the enum has three distinct
        /// values, not four, and ToString or Enum.GetName on that value may return either name.
        /// </summary>
        PDF = FileType_PDF,
    }

    public enum PaperSize
    {
        Auto,
        Letter,
        Legal,
        A4,
        A3,
        A5,
        Ledger,
        Custom,
    }
}

namespace Galtarix.DORDALIX.DataModel.Common.Settings.Export
{
    public enum PdfVersion
    {
        Version_13,
        Version_14,
        Version_15,
        Version_16,
        Version_17,
    }

    public enum PdfCompliance
    {
        None,
        Pdf_A1,
        Pdf_A2,
    }

    public enum PdfCompressionFormat
    {
        Pdf_JPEG,
        Pdf_JPEG2K,
        Pdf_MRC,
    }

    /// <summary>
    /// How a document is converted when it is exported.
    /// </summary>
    [DataContract]
    public class ExportSettingsXml
    {
        [DataMember] public bool InheritFromDestination { get; set; }
        [DataMember] public bool UserOverrideEnabled { get; set; }
        /// <summary>
        /// Like every enum property in these classes, a newly created instance holds the zero
        /// member, here FileType_TIFF, until something sets it.
        /// </summary>
        [DataMember] public FileType ConversionFileType { get; set; }
        [DataMember] public int JpegQuality { get; set; }
        [DataMember] public bool TiffMultipage { get; set; }
        [DataMember] public string TiffCompressionMode { get; set; }
        [DataMember] public PdfVersion PdfVersion { get; set; }
        [DataMember] public PdfCompliance PdfCompliance { get; set; }
        [DataMember] public PdfCompressionFormat PdfCompressionFormat { get; set; }
        [DataMember] public bool PdfOcrEnabled { get; set; }
        [DataMember] public string PdfOcrLanguage { get; set; }
        [DataMember] public string PdfOcrAccuracy { get; set; }
        [DataMember] public string PdfTextPlacement { get; set; }
        [DataMember] public bool AutoOrientationEnabled { get; set; }
        [DataMember] public bool BlankPageRemovalEnabled { get; set; }
        [DataMember] public bool CropEnabled { get; set; }
        [DataMember] public bool DeskewEnabled { get; set; }
    }
}

namespace Galtarix.DORDALIX.DataModel.Common.Settings.Scan
{
    /// <summary>
    /// How a device scans for a destination or shortcut.
    /// </summary>
    [DataContract]
    public class ScanSettingsXml
    {
        [DataMember] public bool InheritFromDestination { get; set; }
        [DataMember] public ColorMode ScanColorMode { get; set; }
        [DataMember] public ImageDpi ScanDpi { get; set; }
        [DataMember] public SideMode SideMode { get; set; }
        [DataMember] public PaperSize PaperSize { get; set; }
        [DataMember] public string PageOrientation { get; set; }
        [DataMember] public string FeederSource { get; set; }
        [DataMember] public double ShortEdgeLength { get; set; }
        [DataMember] public double LongEdgeLength { get; set; }
        [DataMember] public bool MaximizeQualityOverSpeed { get; set; }
        [DataMember] public bool SaveOriginalImagesBeforeProcessing { get; set; }
        [DataMember] public bool AutoCrop { get; set; }
        [DataMember] public bool AutoOrientation { get; set; }
        [DataMember] public bool BlankPageRemoval { get; set; }
        [DataMember] public bool Deskew { get; set; }
        [DataMember] public string EVRSSettings { get; set; }
        /// <summary>
        /// GetRuntimeFields reads flags of these four names on the converted admin settings to
        /// decide which scan settings become user-editable fields.
        /// </summary>
        [DataMember] public bool ColorModeUserChangeable { get; set; }
        [DataMember] public bool ResolutionUserChangeable { get; set; }
        [DataMember] public bool SidesUserChangeable { get; set; }
        [DataMember] public bool PageSizeUserChangeable { get; set; }
    }

    /// <summary>
    /// The options of a destination: its index fields, settings, credentials and visibility.
    /// </summary>
    [DataContract]
    public class DestinationOptionsXml
    {
        /// <summary>
        /// DataContractSerializer does not run constructors when it deserializes, so these true
        /// defaults apply only to instances built in code; a deserialized object whose data lacks
        /// the visibility members gets false.
        /// </summary>
        public DestinationOptionsXml()
        {
            IsVisibleOnMFP = true;
            IsVisibleOnMobile = true;
            IsVisibleOnThinClient = true;
        }

        /// <summary>
        /// The constructor leaves this null, as it does AdvancedPermissions, so code that
        /// enumerates either list must handle null.
        /// </summary>
        [DataMember] public List<DestinationField> Fields { get; set; }
        [DataMember] public ScanSettingsXml ScanSettings { get; set; }
        [DataMember] public ExportSettingsXml ExportSettings { get; set; }
        [DataMember] public string UserName { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public bool UseAuthenticatedUserCredentials { get; set; }
        [DataMember] public bool IsVisibleOnMFP { get; set; }
        [DataMember] public bool IsVisibleOnMobile { get; set; }
        [DataMember] public bool IsVisibleOnThinClient { get; set; }
        [DataMember] public List<string> AdvancedPermissions { get; set; }
        [DataMember] public string CustomIcon { get; set; }
    }
}

namespace Galtarix.DORDALIX.DataModel.Helpers
{
    using Galtarix.DORDALIX.DataModel.WCF.Administrative;
    using Galtarix.DORDALIX.DataModel.WCF.Legacy;

    /// <summary>
    /// A value of an index field and the result of its validation.
    /// </summary>
    [DataContract]
    public class DestinationFieldValue
    {
        /// <summary>
        /// IsValid starts true only for instances built in code, because deserialization bypasses
        /// this constructor.
        /// </summary>
        public DestinationFieldValue()
        {
            IsValid = true;
        }

        [DataMember] public string Value { get; set; }
        [DataMember] public string DisplayValue { get; set; }
        [DataMember] public bool IsValid { get; set; }
        [DataMember] public string ValidationErrorMessage { get; set; }
    }

    /// <summary>
    /// An index field of a destination.
    /// </summary>
    [DataContract]
    public class DestinationField
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string DisplayName { get; set; }
        [DataMember] public AdminDestinationFieldType DataType { get; set; }
        [DataMember] public DestinationFieldValue Value { get; set; }
        [DataMember] public DestinationFieldValue DefaultValue { get; set; }
        [DataMember] public List<DestinationFieldValue> SuggestedValues { get; set; }
        [DataMember] public bool IsManualEntryAllowed { get; set; }
        [DataMember] public bool IsReadOnly { get; set; }
        [DataMember] public bool IsRequired { get; set; }
        [DataMember] public bool IsObscured { get; set; }
        [DataMember] public bool IsDynamic { get; set; }
        [DataMember] public bool IsValidated { get; set; }
        [DataMember] public bool IsLabel { get; set; }
        [DataMember] public string LookupType { get; set; }
        [DataMember] public string Color { get; set; }
        [DataMember] public bool IsVisibleOnMfp { get; set; }
        [DataMember] public bool IsVisibleOnMobile { get; set; }
        [DataMember] public bool IsVisibleInThinClient { get; set; }
        [DataMember] public bool IsVisibleOnAdminConsole { get; set; }
        [DataMember] public bool IsVisibleOnSummary { get; set; }
        /// <summary>
        /// Set together with the three client visibility flags by SetHiddenAndVisibleFields.
        /// </summary>
        [DataMember] public bool IsDORDALIXFieldHideOnShortcut { get; set; }
        [DataMember] public AdminDestinationFieldConstraints Constraints { get; set; }

        /// <summary>
        /// Hides the field on shortcuts (or not) and shows or hides it on every client.
        /// </summary>
        public void SetHiddenAndVisibleFields(bool hideOnShortcut, bool visible)
        {
            // Only the MFP, mobile and thin-client flags follow visible; IsVisibleOnAdminConsole
            // and IsVisibleOnSummary keep their current values.
            IsDORDALIXFieldHideOnShortcut = hideOnShortcut;
            IsVisibleOnMfp = visible;
            IsVisibleOnMobile = visible;
            IsVisibleInThinClient = visible;
        }
    }
}

namespace Galtarix.DORDALIX.DataModel.Common.Settings.Scan
{
    using System.Linq;
    using Galtarix.DORDALIX.DataModel.WCF.Administrative;
    using Galtarix.DORDALIX.DataModel.Helpers;

    /// <summary>
    /// The scan settings a user may change on the device, carried as "ScanSetting:" index fields
    /// (the scan counterpart of the export settings override).
    /// </summary>
    public class ScanSettingsUserOverride
    {
        /// <summary>
        /// GetRuntimeFields adds this prefix and CacheFields splits on it, so any destination field
        /// whose name already begins with it is treated as a scan setting.
        /// </summary>
        private const string Prefix = "ScanSetting:";

        /// <summary>
        /// Value type with public fields. In default(ScanSettingsCache) both lists are null, and
        /// UncacheFields would then throw on AddRange, so pass only a cache returned by
        /// CacheFields.
        /// </summary>
        public struct ScanSettingsCache
        {
            public ICollection<DestinationField> ScanSettings;
            public ICollection<DestinationField> NonScanSettings;
        }

        /// <summary>
        /// Whether any scan setting is open to the user.
        /// </summary>
        public static bool IsUserOverride(AdminScanSetting scanSettings)
        {
            // A null argument yields false rather than throwing, and any one of the four flags
            // being true is enough.
            return scanSettings != null && (scanSettings.ColorModeUserChangeable || scanSettings.ResolutionUserChangeable ||
                                            scanSettings.SidesUserChangeable || scanSettings.PageSizeUserChangeable);
        }

        /// <summary>
        /// The fields with a field added for each changeable scan setting (unless already there).
        /// </summary>
        public ICollection<DestinationField> GetRuntimeFields(ScanSettingsXml scanSettings, ICollection<DestinationField> destFields)
        {
            // Copies the input so the caller's collection is never modified; a null destFields
            // throws ArgumentNullException from the List constructor.
            var fields = new List<DestinationField>(destFields);
            // If the conversion gives null, the copy is returned unchanged, with no scan-setting
            // fields added.
            var admin = new ScanSettingHelper(null).Convert(scanSettings);
            if (admin == null)
            {
                return fields;
            }

            // Collected in a fixed order (color mode, resolution, sides, page size), which is also
            // the order in which the new fields are appended after the existing ones.
            var changeable = new List<AdminDestinationField>();
            if (admin.ColorModeUserChangeable)
            {
                changeable.Add(admin.ScanColorMode);
            }

            if (admin.ResolutionUserChangeable)
            {
                changeable.Add(admin.ScanDpi);
            }

            if (admin.SidesUserChangeable)
            {
                changeable.Add(admin.SideMode);
            }

            if (admin.PageSizeUserChangeable)
            {
                changeable.Add(admin.PaperSize);
            }

            foreach (var adminField in changeable)
            {
                var field = new DestinationFieldHelper(null).Convert(adminField);
                // A converted field named, say, "Dpi" becomes "ScanSetting:Dpi", which is the name
                // CacheFields later matches on.
                field.Name = Prefix + field.Name;
                // Forced to be required and shown on the MFP; the other visibility flags keep
                // whatever the conversion set.
                field.IsRequired = true;
                field.IsVisibleOnMfp = true;
                // Names are compared with ordinal string inequality. If a field with that prefixed
                // name already exists, the existing one is kept and the new one is dropped, so
                // calling this again on its own output adds nothing.
                if (fields.All(f => f.Name != field.Name))
                {
                    fields.Add(field);
                }
            }

            return fields;
        }

        public ICollection<DestinationField> ValidateOnSubmission(ICollection<DestinationField> destFields)
        {
            return destFields;
        }

        public ScanSettingsCache CacheFields(ICollection<DestinationField> fields)
        {
            // Each field goes into exactly one list, in its original order. For example,
            // ["Invoice", "ScanSetting:Dpi"] gives ScanSettings ["ScanSetting:Dpi"] and
            // NonScanSettings ["Invoice"]. The match is case-sensitive, and a field with a null
            // Name throws NullReferenceException.
            return new ScanSettingsCache
            {
                ScanSettings = new List<DestinationField>(fields.Where(a => a.Name.StartsWith(Prefix))),
                NonScanSettings = new List<DestinationField>(fields.Where(a => !a.Name.StartsWith(Prefix))),
            };
        }

        public ICollection<DestinationField> UncacheFields(ICollection<DestinationField> fields, ScanSettingsCache scanFieldsCache)
        {
            // The cached scan fields are appended after the given fields with no duplicate check.
            // A list that still holds "ScanSetting:" fields therefore ends up with them twice.
            // Neither input is modified.
            var allFields = new List<DestinationField>(fields);
            allFields.AddRange(scanFieldsCache.ScanSettings);
            return allFields;
        }
    }
}
