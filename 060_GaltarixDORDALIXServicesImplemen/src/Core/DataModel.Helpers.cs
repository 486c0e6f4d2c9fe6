/*
 * Converts stored records (destinations, shortcuts, profiles, roles, packages, notifications,
 * index fields) to the objects the admin console edits, and back again. Scan and export settings
 * are turned into editable list fields, then read back leniently with defaults. Console-to-model
 * conversions look up the stored record by id through the injected DAO and overwrite only the
 * console-editable members. They create a new record when the id is empty, unparseable or not
 * found. Destination and shortcut options are kept as serialized XML, so any change to an options
 * object has to be written back with ConvertOptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using Galtarix.Common.Security;
using Galtarix.Common.Utils.Xml;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common.Settings.Export;
using Galtarix.DORDALIX.DataModel.Common.Settings.Image;
using Galtarix.DORDALIX.DataModel.Common.Settings.Scan;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Security;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings;
using Galtarix.DORDALIX.Security;
using Notification = Galtarix.DORDALIX.DataModel.Common.Setup.Notification;

namespace Galtarix.DORDALIX.DataModel.Helpers
{
    /// <summary>
    /// Converts between a stored model and the object the admin console works with, one by one
    /// or as lists.
    /// </summary>
    public abstract class ConvertHelper<TModel, TAdmin>
        where TModel : class
        where TAdmin : class
    {
        /// <summary>
        /// Subclasses return null for a null input, and the list overloads below depend on that to
        /// map each element.
        /// </summary>
        public abstract TAdmin Convert(TModel model);

        public abstract TModel Convert(TAdmin admin);

        /// <summary>
        /// A null sequence gives an empty list instead of null. Each element goes through the
        /// single-item Convert, so with the shown subclasses a null element becomes a null entry.
        /// The list is built eagerly with ToList.
        /// </summary>
        public List<TAdmin> Convert(IEnumerable<TModel> models)
        {
            return models == null ? new List<TAdmin>() : models.Select(Convert).ToList();
        }

        public List<TModel> Convert(IEnumerable<TAdmin> admins)
        {
            return admins == null ? new List<TModel>() : admins.Select(Convert).ToList();
        }
    }

    public class DestinationFieldValueHelper : ConvertHelper<DestinationFieldValue, AdminDestinationFieldValue>
    {
        public override AdminDestinationFieldValue Convert(DestinationFieldValue model)
        {
            // A member-by-member copy in both directions; null maps to null.
            return model == null ? null : new AdminDestinationFieldValue
            {
                Value = model.Value,
                DisplayValue = model.DisplayValue,
                IsValid = model.IsValid,
                ValidationErrorMessage = model.ValidationErrorMessage,
            };
        }

        public override DestinationFieldValue Convert(AdminDestinationFieldValue admin)
        {
            return admin == null ? null : new DestinationFieldValue
            {
                Value = admin.Value,
                DisplayValue = admin.DisplayValue,
                IsValid = admin.IsValid,
                ValidationErrorMessage = admin.ValidationErrorMessage,
            };
        }
    }

    /// <summary>
    /// Index fields; the resource manager gives the display names of the fields it creates.
    /// </summary>
    public class DestinationFieldHelper : ConvertHelper<DestinationField, AdminDestinationField>
    {
        /// <summary>
        /// A single converter shared by every instance; it holds no state.
        /// </summary>
        private static readonly DestinationFieldValueHelper Values = new DestinationFieldValueHelper();

        private readonly ResourceManager _resourceManager;

        public DestinationFieldHelper(ResourceManager resourceManager)
        {
            _resourceManager = resourceManager;
        }

        protected string DisplayNameOf(string name)
        {
            // Returns the resource string for the key. When there is no resource manager, or
            // GetString finds no entry and returns null, the key itself is used as the display
            // name.
            return (_resourceManager != null ? _resourceManager.GetString(name) : null) ?? name;
        }

        public override AdminDestinationField Convert(DestinationField model)
        {
            // The value, default value and suggested values are converted through Values. Missing
            // Constraints are replaced with a new empty constraints object, so console code always
            // gets a non-null value.
            return model == null ? null : new AdminDestinationField
            {
                Name = model.Name,
                DisplayName = model.DisplayName,
                FieldType = model.DataType,
                Value = Values.Convert(model.Value),
                DefaultValue = Values.Convert(model.DefaultValue),
                SuggestedValues = Values.Convert(model.SuggestedValues),
                IsManualEntryAllowed = model.IsManualEntryAllowed,
                IsReadOnly = model.IsReadOnly,
                IsRequired = model.IsRequired,
                IsObscured = model.IsObscured,
                IsDynamic = model.IsDynamic,
                IsValidated = model.IsValidated,
                IsLabel = model.IsLabel,
                LookupType = model.LookupType,
                Color = model.Color,
                IsVisibleOnMfp = model.IsVisibleOnMfp,
                IsVisibleOnMobile = model.IsVisibleOnMobile,
                IsVisibleInThinClient = model.IsVisibleInThinClient,
                IsVisibleOnSummary = model.IsVisibleOnSummary,
                Constraints = model.Constraints ?? new WCF.Legacy.AdminDestinationFieldConstraints(),
            };
        }

        public override DestinationField Convert(AdminDestinationField admin)
        {
            // Constraints are copied as they are here, so a null coming from the console stays
            // null in the model.
            return admin == null ? null : new DestinationField
            {
                Name = admin.Name,
                DisplayName = admin.DisplayName,
                DataType = admin.FieldType,
                Value = Values.Convert(admin.Value),
                DefaultValue = Values.Convert(admin.DefaultValue),
                SuggestedValues = Values.Convert(admin.SuggestedValues),
                IsManualEntryAllowed = admin.IsManualEntryAllowed,
                IsReadOnly = admin.IsReadOnly,
                IsRequired = admin.IsRequired,
                IsObscured = admin.IsObscured,
                IsDynamic = admin.IsDynamic,
                IsValidated = admin.IsValidated,
                IsLabel = admin.IsLabel,
                LookupType = admin.LookupType,
                Color = admin.Color,
                IsVisibleOnMfp = admin.IsVisibleOnMfp,
                IsVisibleOnMobile = admin.IsVisibleOnMobile,
                IsVisibleInThinClient = admin.IsVisibleInThinClient,
                IsVisibleOnSummary = admin.IsVisibleOnSummary,
                Constraints = admin.Constraints,
            };
        }

        /// <summary>
        /// A field with a value, the listed values (if any) and a data type.
        /// </summary>
        public AdminDestinationField CreateField(string name, string value, IEnumerable<AdminDestinationFieldValue> suggestedValues, AdminDestinationFieldType fieldType)
        {
            // The same text is used for the current and the default value, in two separate value
            // objects. Manual entry is allowed only when suggestedValues is null; an empty but
            // non-null list turns it off. The field is visible on MFP, mobile and thin client, but
            // IsVisibleOnSummary keeps its default.
            return new AdminDestinationField
            {
                Name = name,
                DisplayName = DisplayNameOf(name),
                FieldType = fieldType,
                Value = new AdminDestinationFieldValue(value),
                DefaultValue = new AdminDestinationFieldValue(value),
                SuggestedValues = suggestedValues == null ? new List<AdminDestinationFieldValue>() : suggestedValues.ToList(),
                IsManualEntryAllowed = suggestedValues == null,
                IsVisibleInThinClient = true,
                IsVisibleOnMfp = true,
                IsVisibleOnMobile = true,
                Constraints = new WCF.Legacy.AdminDestinationFieldConstraints(),
            };
        }

        public AdminDestinationField CreateField(string name, int value, AdminDestinationFieldType fieldType)
        {
            // The integer is formatted with the invariant culture, for example 1200 becomes "1200"
            // with no group separator. Because no list is passed, manual entry stays allowed.
            return CreateField(name, value.ToString(CultureInfo.InvariantCulture), null, fieldType);
        }

        /// <summary>
        /// A yes/no list field with a boolean value.
        /// </summary>
        public AdminDestinationField CreateBoolDropdownField(string name, bool value)
        {
            // The choices are "True" and "False" (bool.TrueString and bool.FalseString), each with
            // a display name from resources. value.ToString() produces the same strings, so the
            // current value always matches one of the choices.
            var values = new[] { bool.TrueString, bool.FalseString }.Select(v => new AdminDestinationFieldValue(v, DisplayNameOf(v))).ToList();
            var field = CreateField(name, value.ToString(), values, AdminDestinationFieldType.BooleanDataType);
            field.IsManualEntryAllowed = false;
            return field;
        }

        /// <summary>
        /// The enum member named by the field's value.
        /// </summary>
        public T GetEnum<T>(AdminDestinationField field) where T : struct
        {
            // The parse is case-insensitive, so "color" and "COLOR" give the same member. An
            // unknown name throws ArgumentException, and a field or value that is null throws
            // before the parse.
            return (T)Enum.Parse(typeof(T), field.Value.Value, true);
        }
    }

    /// <summary>
    /// Settings shown as list fields whose values are the names of enum members.
    /// </summary>
    public abstract class SettingsFieldHelper
    {
        /// <summary>
        /// May be null; DisplayNameOf then uses the key itself as the name.
        /// </summary>
        private readonly ResourceManager _resourceManager;

        protected SettingsFieldHelper(ResourceManager resourceManager)
        {
            _resourceManager = resourceManager;
        }

        protected string DisplayNameOf(string name)
        {
            return (_resourceManager != null ? _resourceManager.GetString(name) : null) ?? name;
        }

        protected AdminDestinationField Field(string name, string value, IEnumerable<string> choices, AdminDestinationFieldType fieldType)
        {
            // Each choice gets its resource display name. With null choices there is no suggested
            // list and manual entry is allowed, which is how TextField differs from EnumField and
            // BoolField.
            var suggested = choices == null ? new List<AdminDestinationFieldValue>() : choices.Select(c => new AdminDestinationFieldValue(c, DisplayNameOf(c))).ToList();
            // A null value is looked up under an empty key, because ResourceManager.GetString
            // throws on a null name. The default value keeps the raw value and has no display
            // name.
            return new AdminDestinationField
            {
                Name = name,
                DisplayName = DisplayNameOf(name),
                FieldType = fieldType,
                Value = new AdminDestinationFieldValue(value, DisplayNameOf(value ?? string.Empty)),
                DefaultValue = new AdminDestinationFieldValue(value),
                SuggestedValues = suggested,
                IsManualEntryAllowed = choices == null,
                IsVisibleInThinClient = true,
                IsVisibleOnMfp = true,
                IsVisibleOnMobile = true,
                Constraints = new WCF.Legacy.AdminDestinationFieldConstraints(),
            };
        }

        protected AdminDestinationField EnumField<T>(string name, T value) where T : struct
        {
            // The choices are every member name from Enum.GetNames. For example,
            // EnumField("FIELD_SCAN_COLOR_MODE", ColorMode.Color) gives the value "Color", every
            // ColorMode name as a choice, and manual entry off.
            return Field(name, value.ToString(), Enum.GetNames(typeof(T)), AdminDestinationFieldType.StringDataType);
        }

        protected AdminDestinationField BoolField(string name, bool value)
        {
            // Gives a BooleanDataType field whose value and choices are "True" and "False".
            return Field(name, value.ToString(), new[] { bool.TrueString, bool.FalseString }, AdminDestinationFieldType.BooleanDataType);
        }

        protected AdminDestinationField TextField(string name, string value, AdminDestinationFieldType fieldType)
        {
            // Free text with no choices, so manual entry is allowed and the caller chooses the
            // data type.
            return Field(name, value, null, fieldType);
        }

        protected static string ValueOf(AdminDestinationField field)
        {
            // Null-safe read: a missing field or a missing value object gives null, and the
            // parsers below then fall back.
            return field != null && field.Value != null ? field.Value.Value : null;
        }

        protected static T EnumOf<T>(AdminDestinationField field, T fallback) where T : struct
        {
            T result;
            // The parse is case-insensitive, and null or unrecognized text gives the fallback.
            // Enum.TryParse also accepts numeric text, so "7" parses even when no member has that
            // value.
            return Enum.TryParse(ValueOf(field), true, out result) ? result : fallback;
        }

        protected static bool BoolOf(AdminDestinationField field)
        {
            bool result;
            // A missing or unparseable value reads as false, so only a value that parses to true,
            // such as "True" or "true", gives true.
            return bool.TryParse(ValueOf(field), out result) && result;
        }

        protected static double DoubleOf(AdminDestinationField field)
        {
            double result;
            // The parse uses the invariant culture, so "8.5" reads as 8.5 even on a server whose
            // culture uses a decimal comma. Text that doesn't parse gives 0.
            return double.TryParse(ValueOf(field), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        protected static int IntOf(AdminDestinationField field)
        {
            int result;
            // Parses invariant-culture integers; a missing or bad value gives 0.
            return int.TryParse(ValueOf(field), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }
    }

    public class ScanSettingHelper : SettingsFieldHelper
    {
        public ScanSettingHelper(ResourceManager resourceManager)
            : base(resourceManager)
        {
        }

        /// <summary>
        /// Enum settings become list fields and the edge lengths become invariant-culture double
        /// fields. The remaining flags become True/False lists, while EVRSSettings and the
        /// *UserChangeable flags are passed through unchanged.
        /// </summary>
        public AdminScanSetting Convert(ScanSettingsXml model)
        {
            if (model == null)
            {
                return null;
            }

            return new AdminScanSetting
            {
                InheritFromDestination = model.InheritFromDestination,
                ScanColorMode = EnumField("FIELD_SCAN_COLOR_MODE", model.ScanColorMode),
                ScanDpi = EnumField("FIELD_SCAN_DPI", model.ScanDpi),
                SideMode = EnumField("FIELD_SCAN_SIDE_MODE", model.SideMode),
                PaperSize = EnumField("FIELD_SCAN_PAPER_SIZE", model.PaperSize),
                PageOrientation = TextField("FIELD_SCAN_PAGE_ORIENTATION", model.PageOrientation, AdminDestinationFieldType.StringDataType),
                FeederSource = TextField("FIELD_SCAN_FEEDER_SOURCE", model.FeederSource, AdminDestinationFieldType.StringDataType),
                ShortEdgeLength = TextField("FIELD_SCAN_SHORT_EDGE_LENGTH", model.ShortEdgeLength.ToString(CultureInfo.InvariantCulture), AdminDestinationFieldType.DoubleDataType),
                LongEdgeLength = TextField("FIELD_SCAN_LONG_EDGE_LENGTH", model.LongEdgeLength.ToString(CultureInfo.InvariantCulture), AdminDestinationFieldType.DoubleDataType),
                MaximizeQualityOverSpeedEnabled = BoolField("FIELD_SCAN_MAXIMIZE_QUALITY", model.MaximizeQualityOverSpeed),
                SaveOriginalImagesBeforeProcessing = BoolField("FIELD_SCAN_SAVE_ORIGINALS", model.SaveOriginalImagesBeforeProcessing),
                AutoCropEnabled = BoolField("FIELD_SCAN_AUTO_CROP", model.AutoCrop),
                AutoOrientationEnabled = BoolField("FIELD_SCAN_AUTO_ORIENTATION", model.AutoOrientation),
                BlankPageRemovalEnabled = BoolField("FIELD_SCAN_BLANK_PAGE_REMOVAL", model.BlankPageRemoval),
                DeskewEnabled = BoolField("FIELD_SCAN_DESKEW", model.Deskew),
                EVRSSettings = model.EVRSSettings,
                ColorModeUserChangeable = model.ColorModeUserChangeable,
                ResolutionUserChangeable = model.ResolutionUserChangeable,
                SidesUserChangeable = model.SidesUserChangeable,
                PageSizeUserChangeable = model.PageSizeUserChangeable,
            };
        }

        public ScanSettingsXml Convert(AdminScanSetting admin)
        {
            if (admin == null)
            {
                return null;
            }

            // This reverses the model-to-console conversion. Enums that are missing or
            // unrecognized fall back to Color, Dpi300, Simplex and Letter; edge lengths fall back
            // to 0 and flags to false.
            return new ScanSettingsXml
            {
                InheritFromDestination = admin.InheritFromDestination,
                ScanColorMode = EnumOf(admin.ScanColorMode, ColorMode.Color),
                ScanDpi = EnumOf(admin.ScanDpi, ImageDpi.Dpi300),
                SideMode = EnumOf(admin.SideMode, SideMode.Simplex),
                PaperSize = EnumOf(admin.PaperSize, PaperSize.Letter),
                PageOrientation = ValueOf(admin.PageOrientation),
                FeederSource = ValueOf(admin.FeederSource),
                ShortEdgeLength = DoubleOf(admin.ShortEdgeLength),
                LongEdgeLength = DoubleOf(admin.LongEdgeLength),
                MaximizeQualityOverSpeed = BoolOf(admin.MaximizeQualityOverSpeedEnabled),
                SaveOriginalImagesBeforeProcessing = BoolOf(admin.SaveOriginalImagesBeforeProcessing),
                AutoCrop = BoolOf(admin.AutoCropEnabled),
                AutoOrientation = BoolOf(admin.AutoOrientationEnabled),
                BlankPageRemoval = BoolOf(admin.BlankPageRemovalEnabled),
                Deskew = BoolOf(admin.DeskewEnabled),
                EVRSSettings = admin.EVRSSettings,
                ColorModeUserChangeable = admin.ColorModeUserChangeable,
                ResolutionUserChangeable = admin.ResolutionUserChangeable,
                SidesUserChangeable = admin.SidesUserChangeable,
                PageSizeUserChangeable = admin.PageSizeUserChangeable,
            };
        }

        /// <summary>
        /// Fills in the page edge lengths (inches) of a known paper size.
        /// </summary>
        public static void UpdatePaperSizeRelatedSettings(ScanSettingsXml settings)
        {
            // Lengths are in inches, short edge first; for example, A4 becomes 8.27 by 11.69. Any
            // other paper size leaves both lengths as they were. A null settings throws.
            switch (settings.PaperSize)
            {
                case PaperSize.Letter:
                    settings.ShortEdgeLength = 8.5;
                    settings.LongEdgeLength = 11;
                    break;
                case PaperSize.Legal:
                    settings.ShortEdgeLength = 8.5;
                    settings.LongEdgeLength = 14;
                    break;
                case PaperSize.Ledger:
                    settings.ShortEdgeLength = 11;
                    settings.LongEdgeLength = 17;
                    break;
                case PaperSize.A3:
                    settings.ShortEdgeLength = 11.69;
                    settings.LongEdgeLength = 16.54;
                    break;
                case PaperSize.A4:
                    settings.ShortEdgeLength = 8.27;
                    settings.LongEdgeLength = 11.69;
                    break;
                case PaperSize.A5:
                    settings.ShortEdgeLength = 5.83;
                    settings.LongEdgeLength = 8.27;
                    break;
            }
        }
    }

    public class ExportSettingHelper : SettingsFieldHelper
    {
        public ExportSettingHelper(ResourceManager resourceManager)
            : base(resourceManager)
        {
        }

        public AdminExportSetting Convert(ExportSettingsXml model)
        {
            if (model == null)
            {
                return null;
            }

            // JpegQuality, TiffMultipage and PdfOcrEnabled are copied as plain values rather than
            // wrapped as fields. The model's PdfTextPlacement goes into the console's
            // PdfOcrTextPlacement field.
            return new AdminExportSetting
            {
                InheritFromDestination = model.InheritFromDestination,
                UserOverrideEnabled = model.UserOverrideEnabled,
                ConversionFileType = EnumField("FIELD_FILE_TYPE", model.ConversionFileType),
                JpegQuality = model.JpegQuality,
                TiffMultipage = model.TiffMultipage,
                TiffCompressionMode = TextField("FIELD_TIFF_COMPRESSION", model.TiffCompressionMode, AdminDestinationFieldType.StringDataType),
                PdfVersion = EnumField("FIELD_PDF_VERSION", model.PdfVersion),
                PdfCompliance = EnumField("FIELD_PDF_COMPLIANCE", model.PdfCompliance),
                PdfCompressionFormat = EnumField("FIELD_PDF_COMPRESSION_FORMAT", model.PdfCompressionFormat),
                PdfOcrEnabled = model.PdfOcrEnabled,
                PdfOcrLanguage = TextField("FIELD_PDF_OCR_LANGUAGE", model.PdfOcrLanguage, AdminDestinationFieldType.StringDataType),
                PdfOcrAccuracy = TextField("FIELD_PDF_ACCURACY", model.PdfOcrAccuracy, AdminDestinationFieldType.StringDataType),
                PdfOcrTextPlacement = TextField("FIELD_PDF_TEXT_PLACEMENT", model.PdfTextPlacement, AdminDestinationFieldType.StringDataType),
                VrsAutoOrientationEnabled = BoolField("FIELD_VRS_AUTO_ORIENTATION", model.AutoOrientationEnabled),
                VrsBlankPageRemovalEnabled = BoolField("FIELD_VRS_BLANK_PAGE_REMOVAL", model.BlankPageRemovalEnabled),
                VrsCropEnabled = BoolField("FIELD_VRS_CROP", model.CropEnabled),
                VrsDeskewEnabled = BoolField("FIELD_VRS_DESKEW", model.DeskewEnabled),
            };
        }

        public ExportSettingsXml Convert(AdminExportSetting admin)
        {
            if (admin == null)
            {
                return null;
            }

            // Defaults for missing or unrecognized enums are FileType_PDF, Version_14, no
            // compliance, and Pdf_JPEG compression.
            return new ExportSettingsXml
            {
                InheritFromDestination = admin.InheritFromDestination,
                UserOverrideEnabled = admin.UserOverrideEnabled,
                ConversionFileType = EnumOf(admin.ConversionFileType, FileType.FileType_PDF),
                JpegQuality = admin.JpegQuality,
                TiffMultipage = admin.TiffMultipage,
                TiffCompressionMode = ValueOf(admin.TiffCompressionMode),
                PdfVersion = EnumOf(admin.PdfVersion, PdfVersion.Version_14),
                PdfCompliance = EnumOf(admin.PdfCompliance, PdfCompliance.None),
                PdfCompressionFormat = EnumOf(admin.PdfCompressionFormat, PdfCompressionFormat.Pdf_JPEG),
                PdfOcrEnabled = admin.PdfOcrEnabled,
                PdfOcrLanguage = ValueOf(admin.PdfOcrLanguage),
                PdfOcrAccuracy = ValueOf(admin.PdfOcrAccuracy),
                PdfTextPlacement = ValueOf(admin.PdfOcrTextPlacement),
                AutoOrientationEnabled = BoolOf(admin.VrsAutoOrientationEnabled),
                BlankPageRemovalEnabled = BoolOf(admin.VrsBlankPageRemovalEnabled),
                CropEnabled = BoolOf(admin.VrsCropEnabled),
                DeskewEnabled = BoolOf(admin.VrsDeskewEnabled),
            };
        }
    }

    /// <summary>
    /// The index fields that carry export setting overrides ("ExportSetting:" fields).
    /// </summary>
    public static class DestinationFieldExtensions
    {
        /// <summary>
        /// Keys are the field name after the "ExportSetting:" prefix. Enum names are matched
        /// case-insensitively. Enum.Parse, bool.Parse and int.Parse throw on text they can't read,
        /// and that exception reaches the ApplySettings caller.
        /// </summary>
        private static readonly Dictionary<string, Action<ExportSettingsXml, string>> Setters = new Dictionary<string, Action<ExportSettingsXml, string>>
        {
            { "FIELD_FILE_TYPE", (s, v) => s.ConversionFileType = (FileType)Enum.Parse(typeof(FileType), v, true) },
            { "FIELD_PDF_VERSION", (s, v) => s.PdfVersion = (PdfVersion)Enum.Parse(typeof(PdfVersion), v, true) },
            { "FIELD_PDF_COMPLIANCE", (s, v) => s.PdfCompliance = (PdfCompliance)Enum.Parse(typeof(PdfCompliance), v, true) },
            { "FIELD_PDF_COMPRESSION_FORMAT", (s, v) => s.PdfCompressionFormat = (PdfCompressionFormat)Enum.Parse(typeof(PdfCompressionFormat), v, true) },
            { "FIELD_PDF_PERFORM_OCR", (s, v) => s.PdfOcrEnabled = bool.Parse(v) },
            { "FIELD_PDF_OCR_LANGUAGE", (s, v) => s.PdfOcrLanguage = v },
            { "FIELD_PDF_ACCURACY", (s, v) => s.PdfOcrAccuracy = v },
            { "FIELD_PDF_TEXT_PLACEMENT", (s, v) => s.PdfTextPlacement = v },
            { "FIELD_TIFF_MULTIPAGE", (s, v) => s.TiffMultipage = bool.Parse(v) },
            { "FIELD_TIFF_COMPRESSION", (s, v) => s.TiffCompressionMode = v },
            { "FIELD_JPEG_QUALITY", (s, v) => s.JpegQuality = int.Parse(v, CultureInfo.InvariantCulture) },
        };

        /// <summary>
        /// Writes the values of the "ExportSetting:" fields onto the settings and returns the
        /// other fields.
        /// </summary>
        public static IEnumerable<DestinationField> ApplySettings(this IEnumerable<DestinationField> fields, ExportSettingsXml settings)
        {
            // The work is done eagerly: the settings are changed and the remaining fields
            // collected before the method returns. A null fields sequence throws.
            const string Prefix = "ExportSetting:";
            var others = new List<DestinationField>();
            foreach (var field in fields)
            {
                Action<ExportSettingsXml, string> setter;
                // A field is consumed only if it has the prefix and its remainder matches a key in
                // Setters. A prefixed field with an unknown key is kept in the result. For
                // example, "ExportSetting:FIELD_JPEG_QUALITY" with the value "85" sets JpegQuality
                // to 85 and is dropped from the result.
                if (field.Name != null && field.Name.StartsWith(Prefix) && Setters.TryGetValue(field.Name.Substring(Prefix.Length), out setter))
                {
                    // A matched field with an empty or missing value is still removed, but it
                    // leaves the setting unchanged.
                    if (field.Value != null && !string.IsNullOrEmpty(field.Value.Value))
                    {
                        setter(settings, field.Value.Value);
                    }
                }
                else
                {
                    others.Add(field);
                }
            }

            return others;
        }
    }

    public class DestinationHelper : ConvertHelper<Destination, AdminDestination>
    {
        private readonly IDestinationDAO _dao;
        private readonly ResourceManager _resourceManager;

        public DestinationHelper(IDestinationDAO dao, ResourceManager resourceManager)
        {
            _dao = dao;
            _resourceManager = resourceManager;
        }

        /// <summary>
        /// Forwards to the DestinationFieldExtensions.ApplySettings extension method.
        /// </summary>
        public static IEnumerable<DestinationField> ApplySettings(IEnumerable<DestinationField> fields, ExportSettingsXml settings)
        {
            return fields.ApplySettings(settings);
        }

        public override AdminDestination Convert(Destination model)
        {
            if (model == null)
            {
                return null;
            }

            // The model's DestinationOptions must not be null, because its members are read
            // without a null check.
            var options = model.DestinationOptions;
            return new AdminDestination
            {
                ID = model.GlobalID,
                Name = model.Name,
                DestinationType = model.UniqueTypeName,
                AuthUser = options.UserName,
                AuthPassword = options.Password,
                UseAuthenticatedUserCredentials = options.UseAuthenticatedUserCredentials,
                IsVisibleOnMFP = options.IsVisibleOnMFP,
                IsVisibleOnMobile = options.IsVisibleOnMobile,
                IsVisibleOnThinClient = options.IsVisibleOnThinClient,
                AdvancedPermission = options.AdvancedPermissions,
                CustomIcon = options.CustomIcon,
            };
        }

        /// <summary>
        /// The stored destination of the console's object (a new one when it has no id yet),
        /// with the console's name, type and visibility applied.
        /// </summary>
        public override Destination Convert(AdminDestination admin)
        {
            if (admin == null)
            {
                return null;
            }

            Guid id;
            // A non-empty id is looked up through the DAO. An empty id, or one the DAO doesn't
            // find, gives a new Destination with that id, so an id the DAO doesn't find is kept
            // and an empty one stays empty.
            var destination = ((id = admin.ID) != Guid.Empty ? _dao.Get(id) : null) ?? new Destination { GlobalID = id };
            destination.Name = admin.Name;
            // An empty type from the console keeps the stored type name instead of clearing it.
            if (!string.IsNullOrEmpty(admin.DestinationType))
            {
                destination.UniqueTypeName = admin.DestinationType;
            }

            // Only visibility, credential mode and permissions are applied; the stored user name,
            // password and custom icon are left as they are.
            var options = destination.DestinationOptions;
            options.IsVisibleOnMFP = admin.IsVisibleOnMFP;
            options.IsVisibleOnMobile = admin.IsVisibleOnMobile;
            options.IsVisibleOnThinClient = admin.IsVisibleOnThinClient;
            options.UseAuthenticatedUserCredentials = admin.UseAuthenticatedUserCredentials;
            options.AdvancedPermissions = admin.AdvancedPermission;
            // The options are serialized back into destination.Options. This step must come after
            // the option changes above, because the record stores its options as XML.
            ConvertOptions(destination, options);
            return destination;
        }

        public DestinationOptionsXml ConvertOptions(Destination destination)
        {
            return destination.DestinationOptions;
        }

        public void ConvertOptions(Destination destination, DestinationOptionsXml options)
        {
            // The destination keeps its options as an XML data contract string; this overwrites
            // whatever was stored before.
            destination.Options = XmlSerializerUtil.ToXmlDataContract(options);
        }

        /// <summary>
        /// Prepares a destination for export in a package: its credentials stay behind.
        /// </summary>
        public void PortablizeOptions(Destination destination)
        {
            // UserName and Password are cleared and written back, so the serialized options carry
            // no credentials.
            var options = destination.DestinationOptions;
            options.UserName = null;
            options.Password = null;
            ConvertOptions(destination, options);
        }

        /// <summary>
        /// Prepares an imported destination for this server: it gets a new identity.
        /// </summary>
        public Destination DeportablizeOptions(Destination destination)
        {
            // An empty GlobalID is the same marker the console conversions use for a record that
            // has no stored counterpart yet.
            destination.GlobalID = Guid.Empty;
            return destination;
        }
    }

    public class ShortcutHelper : ConvertHelper<Shortcut, AdminShortcut>
    {
        private readonly IShortcutDAO _dao;

        public ShortcutHelper(IShortcutDAO dao)
        {
            _dao = dao;
        }

        public override AdminShortcut Convert(Shortcut model)
        {
            if (model == null)
            {
                return null;
            }

            var options = model.ShortcutOptions;
            return new AdminShortcut
            {
                ID = model.GlobalID,
                Name = model.Name,
                DisplayName = model.DisplayName,
                DestinationID = model.Destination != null ? model.Destination.GlobalID.ToString() : null,
                IsVisibleOnMFP = options.IsVisibleOnMFP,
                IsVisibleOnMobile = options.IsVisibleOnMobile,
                IsVisibleOnThinClient = options.IsVisibleOnThinClient,
                AdvancedPermission = options.AdvancedPermissions,
                CustomIcon = options.CustomIcon,
            };
        }

        public override Shortcut Convert(AdminShortcut admin)
        {
            if (admin == null)
            {
                return null;
            }

            Guid id;
            // This uses the same lookup-or-create rule as destinations: an id that is empty or not
            // found gives a new Shortcut with that id.
            var shortcut = ((id = admin.ID) != Guid.Empty ? _dao.Get(id) : null) ?? new Shortcut { GlobalID = id };
            shortcut.Name = admin.Name;
            shortcut.DisplayName = admin.DisplayName;
            Guid destinationId;
            // A DestinationID that doesn't parse as a Guid leaves the shortcut's current
            // destination unchanged. One that does parse replaces it with the stored destination,
            // and that lookup can give null.
            if (Guid.TryParse(admin.DestinationID, out destinationId))
            {
                shortcut.Destination = new DataManager.DestinationDAO().Get(destinationId);
            }

            var options = shortcut.ShortcutOptions;
            options.IsVisibleOnMFP = admin.IsVisibleOnMFP;
            options.IsVisibleOnMobile = admin.IsVisibleOnMobile;
            options.IsVisibleOnThinClient = admin.IsVisibleOnThinClient;
            options.AdvancedPermissions = admin.AdvancedPermission;
            ConvertOptions(shortcut, options);
            return shortcut;
        }

        public AdminShortcutOptionsXml ConvertOptions(Shortcut shortcut)
        {
            // Empty or missing options XML gives a default options object instead of a
            // deserialization call.
            return string.IsNullOrEmpty(shortcut.Options) ? new AdminShortcutOptionsXml() : XmlSerializerUtil.FromXmlDataContract<AdminShortcutOptionsXml>(shortcut.Options);
        }

        /// <summary>
        /// As with destinations, changes to the options object are kept only after this writes them
        /// back as XML.
        /// </summary>
        public void ConvertOptions(Shortcut shortcut, ShortcutOptionsXml options)
        {
            shortcut.Options = XmlSerializerUtil.ToXmlDataContract(options);
        }
    }

    public class ProfileHelper : ConvertHelper<Profile, AdminProfile>
    {
        private readonly IProfileDAO _dao;

        public ProfileHelper(IProfileDAO dao)
        {
            _dao = dao;
        }

        public override AdminProfile Convert(Profile model)
        {
            return model == null ? null : new AdminProfile { ID = model.GlobalID.ToString(), Name = model.Name, AllowLogon = model.AllowLogon };
        }

        public override Profile Convert(AdminProfile admin)
        {
            if (admin == null)
            {
                return null;
            }

            Guid id;
            // When the id doesn't parse, Guid.TryParse leaves it as Guid.Empty and no lookup is
            // made, so the new Profile gets an empty GlobalID. Only Name and AllowLogon are
            // overwritten.
            var profile = (Guid.TryParse(admin.ID, out id) ? _dao.Get(id) : null) ?? new Profile { GlobalID = id };
            profile.Name = admin.Name;
            profile.AllowLogon = admin.AllowLogon;
            return profile;
        }
    }

    public class RoleHelper : ConvertHelper<Role, AdminRole>
    {
        private readonly IRoleDAO _dao;

        public RoleHelper(IRoleDAO dao)
        {
            _dao = dao;
        }

        public override AdminRole Convert(Role model)
        {
            return model == null ? null : new AdminRole { ID = model.GlobalID.ToString(), Name = model.Name };
        }

        public override Role Convert(AdminRole admin)
        {
            if (admin == null)
            {
                return null;
            }

            Guid id;
            // This is the same parse, look up or create pattern as ProfileHelper; only the name is
            // copied onto the role.
            var role = (Guid.TryParse(admin.ID, out id) ? _dao.Get(id) : null) ?? new Role { GlobalID = id };
            role.Name = admin.Name;
            return role;
        }
    }

    public class PackageHelper : ConvertHelper<Package, AdminPackage>
    {
        private readonly IPackageDAO _dao;
        private readonly ResourceManager _resourceManager;

        public PackageHelper(IPackageDAO dao, ResourceManager resourceManager)
        {
            _dao = dao;
            _resourceManager = resourceManager;
        }

        public override AdminPackage Convert(Package model)
        {
            // The GlobalID becomes a string here; the Version goes to the console object.
            return model == null ? null : new AdminPackage { ID = model.GlobalID.ToString(), Name = model.Name, Description = model.Description, Version = model.Version };
        }

        public override Package Convert(AdminPackage admin)
        {
            if (admin == null)
            {
                return null;
            }

            Guid id;
            // Only Name and Description are applied; the package's Version is not taken from the
            // console object.
            var package = (Guid.TryParse(admin.ID, out id) ? _dao.Get(id) : null) ?? new Package { GlobalID = id };
            package.Name = admin.Name;
            package.Description = admin.Description;
            return package;
        }
    }

    public class NotificationHelper : ConvertHelper<Notification, AdminNotification>
    {
        /// <summary>
        /// The reason of the notification sent on internal errors (it cannot be deleted).
        /// </summary>
        public static readonly Queue.Notifications.NotificationType _galtarixInternalerror = Queue.Notifications.NotificationType.InternalError;

        private readonly INotificationDAO _dao;

        public NotificationHelper(INotificationDAO dao)
        {
            _dao = dao;
        }

        public override AdminNotification Convert(Notification model)
        {
            return model == null ? null : new AdminNotification { ID = model.GlobalID.ToString(), Name = model.Name, Reason = model.Reason, Enabled = model.Enabled };
        }

        public override Notification Convert(AdminNotification admin)
        {
            if (admin == null)
            {
                return null;
            }

            Guid id;
            // The same parse, look up or create pattern; the name, reason and enabled flag are
            // overwritten.
            var notification = (Guid.TryParse(admin.ID, out id) ? _dao.Get(id) : null) ?? new Notification { GlobalID = id };
            notification.Name = admin.Name;
            notification.Reason = admin.Reason;
            notification.Enabled = admin.Enabled;
            return notification;
        }

        /// <summary>
        /// The reasons a notification can be sent for; the given one is marked selected.
        /// </summary>
        public List<AdminNotificationReasonType> GetReasonTypes(Queue.Notifications.NotificationType? selected)
        {
            // Gives one entry for each NotificationType value, in the order Enum.GetValues returns
            // them. At most the one matching value is marked as selected, and a null selection
            // marks none.
            return Enum.GetValues(typeof(Queue.Notifications.NotificationType)).Cast<Queue.Notifications.NotificationType>()
                .Select(t => new AdminNotificationReasonType { Name = t.ToString(), Selected = selected.HasValue && selected.Value == t }).ToList();
        }
    }

    public class DeviceHelper
    {
        private readonly IDeviceDAO _dao;

        public DeviceHelper(IDeviceDAO dao)
        {
            _dao = dao;
        }
    }

    /// <summary>
    /// Groups of the identity store; a group stored by its identity converts to itself.
    /// </summary>
    public class GroupHelper
    {
        public AdminGroup Convert(IGroupToken group)
        {
            // Copies the identity and name; null gives null.
            return group == null ? null : new AdminGroup { Identity = group.Identity, Name = group.Name };
        }

        public List<AdminGroup> Convert(IEnumerable<IGroupToken> groups)
        {
            return groups == null ? new List<AdminGroup>() : groups.Select(Convert).ToList();
        }

        public List<string> ConvertString(IEnumerable<AdminGroup> groups)
        {
            // Gives only the identities, for example to save a group selection. A null list gives
            // an empty list, and a null element throws.
            return groups == null ? new List<string>() : groups.Select(g => g.Identity).ToList();
        }
    }

    public class UserHelper
    {
        public AdminUser Convert(IAuthenticationToken user)
        {
            return user == null ? null : new AdminUser { Identity = user.Identity, Name = user.Name, UserID = user.UserID, EmailAddress = user.EmailAddress };
        }

        public List<AdminUser> Convert(IEnumerable<IAuthenticationToken> users)
        {
            return users == null ? new List<AdminUser>() : users.Select(Convert).ToList();
        }

        public List<string> ConvertString(IEnumerable<AdminUser> users)
        {
            // Works the same way as GroupHelper.ConvertString, giving user identities.
            return users == null ? new List<string>() : users.Select(u => u.Identity).ToList();
        }
    }

    public class DestinationTypeHelper
    {
        public AdminDestinationType Convert(IDestinationFactory factory)
        {
            // Copies a destination factory's name, unique name and setup-credentials flag; null
            // gives null.
            return factory == null ? null : new AdminDestinationType { Name = factory.Name, UniqueName = factory.UniqueName, AllowSetupCredentials = factory.AllowSetupCredentials };
        }

        public List<AdminDestinationType> Convert(IEnumerable<IDestinationFactory> factories)
        {
            return factories == null ? new List<AdminDestinationType>() : factories.Select(Convert).ToList();
        }
    }

    /// <summary>
    /// Thin-client permissions by name.
    /// </summary>
    public class PermissionConverter
    {
        public IEnumerable<ThinClientPermission> Values { get; set; }
        /// <summary>
        /// A shared instance; the class keeps no state apart from the settable Values.
        /// </summary>
        public static readonly PermissionConverter Instance = new PermissionConverter();

        public ThinClientPermission GetEnum(string permission)
        {
            // The match is case-insensitive; an unknown or null name throws.
            return (ThinClientPermission)Enum.Parse(typeof(ThinClientPermission), permission, true);
        }

        /// <summary>
        /// The permission's name split into words ("PageRotate" is "Page Rotate").
        /// </summary>
        public string GetDisplayName(ThinClientPermission permission)
        {
            // Inserts a space at each point where a lowercase letter is followed by an uppercase
            // one. A run of capitals stays together, so a name like "PdfOCR" becomes "Pdf OCR".
            return System.Text.RegularExpressions.Regex.Replace(permission.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
        }

        public string GetDisplayName(string permission)
        {
            return GetDisplayName(GetEnum(permission));
        }
    }

}
