/*
 * Adds export-setting fields to a list of destination fields and adjusts them for the chosen
 * output file type, when the export settings allow users to override them. GetRuntimeFields
 * converts the stored settings, adds each export option as a field named with the "ExportSetting:"
 * prefix if no such field exists yet, then shows only the options that match the selected file
 * type and flags incompatible PDF choices. Those fields are found by their prefixed names, so the
 * prefix must stay consistent across all methods. CacheFields and UncacheFields use the same
 * prefix to set export fields aside and append them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Galtarix.Common.Destinations;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.Common.Settings.Export;
using Galtarix.DORDALIX.DataModel.Common.Settings.Image;
using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;
using Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings;
using Galtarix.DORDALIX.Services.Contracts;
using Galtarix.DORDALIX.DataModel.Helpers.Resources;

namespace Galtarix.DORDALIX.Services.Implementation
{
    /// <summary>
    /// Works only on field lists and on the settings passed in; it keeps no state between calls.
    /// </summary>
    public class ExportSettingsUserOverride
    {
        /// <summary>
        /// Result of CacheFields: the input fields split by whether their name has the
        /// "ExportSetting:" prefix.
        /// </summary>
        public struct ExportSettingsCache
        {
            /// <summary>
            /// Fields whose name starts with "ExportSetting:", in input order.
            /// </summary>
            public ICollection<DestinationField> ExportSettings;
            /// <summary>
            /// Every other field, in input order.
            /// </summary>
            public ICollection<DestinationField> NonExportSettings;
        }

        /// <summary>
        /// Returns a new list holding the input fields plus any added export fields. Throws if the
        /// file-type field is missing or has an unknown type, or if two fields share a name.
        /// </summary>
        public ICollection<DestinationField> GetRuntimeFields(ExportSettingsXml exportSettings, ICollection<DestinationField> destFields)
        {
            // The copy means adding fields never changes the caller's collection. The
            // DestinationField objects are still shared, so the visibility and validity changes
            // below also reach the caller's instances.
            destFields = new List<DestinationField>(destFields);

            AdminExportSetting defaultExportSettings = AdminExportSettingHelper.Instance.Convert(exportSettings);

            // When override is off, the copy is returned unchanged.
            if (defaultExportSettings.UserOverrideEnabled)
            {
                // One prefixed field is enough to skip this whole block, so export fields are
                // built only on the first call for a list.
                if (destFields.FirstOrDefault(a => a.Name.StartsWith("ExportSetting:")) == null)
                {
                    var isPerfOcrField = AdminDestinationFieldHelper.Instance.CreateBoolDropdownField("FIELD_PDF_PERFORM_OCR", defaultExportSettings.PdfOcrEnabled);
                    var jpegQualityField = AdminDestinationFieldHelper.Instance.CreateField("FIELD_JPEG_QUALITY", defaultExportSettings.JpegQuality, AdminDestinationFieldType.IntegerDataType);
                    // Limits are strings, so the quality range 0 to 100 is stored as text.
                    jpegQualityField.Constraints.Min = "0";
                    jpegQualityField.Constraints.Max = "100";

                    // These settings become required fields that only accept one of their
                    // suggested values.
                    defaultExportSettings.ConversionFileType.IsRequired = true;
                    defaultExportSettings.ConversionFileType.IsManualEntryAllowed = false;
                    defaultExportSettings.PdfVersion.IsRequired = true;
                    defaultExportSettings.PdfVersion.IsManualEntryAllowed = false;
                    defaultExportSettings.PdfOcrTextPlacement.IsRequired = true;
                    defaultExportSettings.PdfOcrTextPlacement.IsManualEntryAllowed = false;
                    defaultExportSettings.PdfOcrAccuracy.IsRequired = true;
                    defaultExportSettings.PdfOcrAccuracy.IsManualEntryAllowed = false;
                    defaultExportSettings.PdfCompliance.IsRequired = true;
                    defaultExportSettings.PdfCompliance.IsManualEntryAllowed = false;
                    defaultExportSettings.PdfCompressionFormat.IsRequired = true;
                    defaultExportSettings.PdfCompressionFormat.IsManualEntryAllowed = false;
                    defaultExportSettings.TiffCompressionMode.IsRequired = true;
                    defaultExportSettings.TiffCompressionMode.IsManualEntryAllowed = false;

                    // The language field is built from the current value and the suggested values
                    // of the stored language setting, and the user must fill it in.
                    var pdfOcrLanguageFiled = AdminDestinationFieldHelper.Instance.CreateField("FIELD_PDF_OCR_LANGUAGE", defaultExportSettings.PdfOcrLanguage.Value.Value, defaultExportSettings.PdfOcrLanguage.SuggestedValues, AdminDestinationFieldType.StringDataType);
                    pdfOcrLanguageFiled.IsRequired = true;

                    // Order here sets the order in which the export fields are added at the end of
                    // the list.
                    var adminDestFields = new List<AdminDestinationField>(new[] 
                        {
                            defaultExportSettings.ConversionFileType,
                            defaultExportSettings.PdfVersion,
                            isPerfOcrField,
                            pdfOcrLanguageFiled,
                            defaultExportSettings.PdfOcrTextPlacement,
                            defaultExportSettings.PdfOcrAccuracy,
                            defaultExportSettings.PdfCompliance,
                            defaultExportSettings.PdfCompressionFormat,
                            AdminDestinationFieldHelper.Instance.CreateBoolDropdownField("FIELD_TIFF_MULTIPAGE", defaultExportSettings.TiffMultipage),
                            defaultExportSettings.TiffCompressionMode,
                            jpegQualityField
                        });

                    foreach (AdminDestinationField adminField in adminDestFields)
                    {
                        DestinationField adminDestField = AdminDestinationFieldHelper.Instance.Convert(adminField);

                        // The prefix marks the field as an export setting for every later lookup,
                        // for CacheFields and for UncacheFields.
                        adminDestField.Name = "ExportSetting:" + adminDestField.Name;
                        // A field with the same prefixed name already in the list is kept, and the
                        // new one is dropped.
                        if (destFields.FirstOrDefault(a => a.Name == adminDestField.Name) == null)
                        {
                            adminDestField.IsVisibleOnMfp = true;
                            destFields.Add(adminDestField);
                        }
                    }
                }

                Dictionary<string, DestinationField> quickLookup = new Dictionary<string, DestinationField>();

                foreach (DestinationField destField in destFields)
                {
                    // Dictionary.Add throws an ArgumentException if two fields share a name,
                    // prefixed or not.
                    quickLookup.Add(destField.Name, destField);
                }

                bool isTiff = false;
                bool isPdf = false;
                bool isJpg = false;

                // The lookup throws a KeyNotFoundException if no field is named
                // "ExportSetting:FIELD_FILE_TYPE". The field's value is parsed into a FileType.
                FileType fileType = AdminDestinationFieldHelper.Instance.GetEnum<FileType>(AdminDestinationFieldHelper.Instance.Convert(quickLookup["ExportSetting:FIELD_FILE_TYPE"]));

                // Exactly one flag is set. For example, PDF shows the seven PDF fields and hides
                // the two TIFF fields and the JPEG field.
                switch (fileType)
                {
                    case FileType.FileType_TIFF:
                        isTiff = true;
                        break;

                    case FileType.FileType_PDF:
                        isPdf = true;
                        break;

                    case FileType.FileType_JPEG:
                        isJpg = true;
                        break;

                    default:
                        // The message reports the value read from the field, which is the type
                        // that failed.
                        throw new ArgumentException("Unknown conversion file type: " + fileType);
                }

                // Each call throws if its prefixed field is missing from the lookup.
                SetExportFieldVisibility(quickLookup, "FIELD_TIFF_MULTIPAGE", isTiff);
                SetExportFieldVisibility(quickLookup, "FIELD_TIFF_COMPRESSION", isTiff);
                SetExportFieldVisibility(quickLookup, "FIELD_PDF_VERSION", isPdf);
                SetExportFieldVisibility(quickLookup, "FIELD_PDF_PERFORM_OCR", isPdf);
                SetExportFieldVisibility(quickLookup, "FIELD_PDF_TEXT_PLACEMENT", isPdf);
                SetExportFieldVisibility(quickLookup, "FIELD_PDF_ACCURACY", isPdf);
                SetExportFieldVisibility(quickLookup, "FIELD_PDF_COMPLIANCE", isPdf);
                SetExportFieldVisibility(quickLookup, "FIELD_PDF_COMPRESSION_FORMAT", isPdf);
                SetExportFieldVisibility(quickLookup, "FIELD_PDF_OCR_LANGUAGE", isPdf);
                SetExportFieldVisibility(quickLookup, "FIELD_JPEG_QUALITY", isJpg);

                quickLookup["ExportSetting:FIELD_FILE_TYPE"].IsDynamic = true;
                // The file-type selector stays visible whatever its value.
                SetExportFieldVisibility(quickLookup, "FIELD_FILE_TYPE", true);

                quickLookup["ExportSetting:FIELD_PDF_COMPLIANCE"].IsDynamic = true;
                quickLookup["ExportSetting:FIELD_PDF_COMPRESSION_FORMAT"].IsDynamic = true;
                quickLookup["ExportSetting:FIELD_PDF_VERSION"].IsDynamic = true;

                IEnumerable<DestinationField> exportSettingsFields = destFields.Where(f => f.Name.StartsWith("ExportSetting:"));
                List<DestinationField> exportSettingsList = exportSettingsFields.ToList();

                // ApplySettings receives the settings built from the stored defaults together with
                // the prefixed fields, and the checks below read ess after that call.
                ExportSettingsXml ess = AdminExportSettingHelper.Instance.Convert(defaultExportSettings);
                DestinationHelper.ApplySettings(exportSettingsList, ess);

                // PDF/A-1 is rejected together with PDF version 1.3. The error goes on the
                // compliance field.
                if (ess.ConversionFileType == FileType.FileType_PDF && ess.PdfCompliance == PdfCompliance.Pdf_A1 && ess.PdfVersion == PdfVersion.Version_13)
                {
                    quickLookup["ExportSetting:FIELD_PDF_COMPLIANCE"].Value.IsValid = false;
                    quickLookup["ExportSetting:FIELD_PDF_COMPLIANCE"].Value.ValidationErrorMessage = DataModelHelperResources.Error_PDFAVersion13;
                }
                else
                {
                    quickLookup["ExportSetting:FIELD_PDF_COMPLIANCE"].Value.IsValid = true;
                    quickLookup["ExportSetting:FIELD_PDF_COMPLIANCE"].Value.ValidationErrorMessage = "";
                }

                // JPEG 2000 compression is rejected with PDF versions 1.3 and 1.4. For example,
                // PDF with version 1.4 and JPEG2K marks the compression field as invalid.
                if (ess.ConversionFileType == FileType.FileType_PDF &&
                    (ess.PdfVersion == PdfVersion.Version_13 || ess.PdfVersion == PdfVersion.Version_14) &&
                    ess.PdfCompressionFormat == PdfCompressionFormat.Pdf_JPEG2K)
                {
                    quickLookup["ExportSetting:FIELD_PDF_COMPRESSION_FORMAT"].Value.IsValid = false;
                    quickLookup["ExportSetting:FIELD_PDF_COMPRESSION_FORMAT"].Value.ValidationErrorMessage = DataModelHelperResources.Error_PDFVersion13_14_JPEG2K;
                }
                else
                {
                    quickLookup["ExportSetting:FIELD_PDF_COMPRESSION_FORMAT"].Value.IsValid = true;
                    quickLookup["ExportSetting:FIELD_PDF_COMPRESSION_FORMAT"].Value.ValidationErrorMessage = "";
                }
            }

            return destFields;
        }

        /// <summary>
        /// Sets the same visibility for thin client, MFP and mobile. Callers pass the name without
        /// the prefix, which is added here.
        /// </summary>
        private void SetExportFieldVisibility(Dictionary<string, DestinationField> quickLookup, string fieldName, bool visible)
        {
            DestinationField field = quickLookup["ExportSetting:" + fieldName];
            field.IsVisibleInThinClient = visible;
            field.IsVisibleOnMfp = visible;
            field.IsVisibleOnMobile = visible;
        }

        /// <summary>
        /// Returns the same collection unchanged; no checks are made on submission.
        /// </summary>
        public ICollection<DestinationField> ValidateOnSubmission(ICollection<DestinationField> destFields)
        {
            return destFields;
        }

        /// <summary>
        /// Each field lands in exactly one of the two new lists, depending on whether its name has
        /// the "ExportSetting:" prefix.
        /// </summary>
        public ExportSettingsCache CacheFields(ICollection<DestinationField> fields)
        {
            var cache =
                new ExportSettingsCache
                    {
                        ExportSettings = new List<DestinationField>(fields.Where(a => a.Name.StartsWith("ExportSetting:"))),
                        NonExportSettings = new List<DestinationField>(fields.Where(a => !a.Name.StartsWith("ExportSetting:")))
                    };

            return cache;
        }

        /// <summary>
        /// Returns a new list with the given fields first and then the cached export fields. The
        /// cached NonExportSettings list is not read here.
        /// </summary>
        public ICollection<DestinationField> UncacheFields(ICollection<DestinationField> fields, ExportSettingsCache exportFieldsCache)
        {
            var allFields = new List<DestinationField>(fields);
            allFields.AddRange(exportFieldsCache.ExportSettings);
            return allFields;
        }
    }
}
