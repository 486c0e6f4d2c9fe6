/*
 * Supports editing export settings for several administrative objects at once. FindCommonSetting
 * compares every setting in a list against the first one and returns one flag per property, true
 * only when all entries agree. UpdateSetting goes the other way: it takes the edited values from
 * an update request and writes onto one existing setting only the properties whose changed-flag is
 * set, leaving the rest as they were. Both work through the single shared Instance, which hands
 * the thin client resource manager to the base helper.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using System;
    using System.Collections.Generic;

    using Galtarix.DORDALIX.DataModel.Common.Settings.Export;
    using Galtarix.DORDALIX.DataModel.Helpers;
    using Galtarix.DORDALIX.DataModel.WCF.Administrative;
    using Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings;
    using Galtarix.DORDALIX.Services.Implementation.Resources;

    public class AdminExportSettingHelper : ExportSettingHelper
    {
        /// <summary>
        /// Shared instance created once when the type is initialised; the private constructor keeps
        /// other code from building more, and UpdateSetting itself calls Convert through this
        /// field.
        /// </summary>
        public static AdminExportSettingHelper Instance = new AdminExportSettingHelper();

        private AdminExportSettingHelper() :
            base(ThinClientResources.ResourceManager)
        {
        }

        /// <summary>
        /// Takes a list that must hold at least one entry and returns flags telling, for each
        /// compared property, whether it has the same value in every entry. A list of one entry
        /// yields all flags true.
        /// </summary>
        public AdminExportSettingFlags FindCommonSetting(IList<ExportSettingsXml> exportSettings)
        {
            var result = new AdminExportSettingFlags();

            // Setting everything to true is necessary because the following loop will then set it to false if one instance of theses settings isn't common
            result.ConversionFileType = true;
            result.InheritFromDestination = true;
            result.JpegQuality = true;
            result.PdfCompliance = true;
            result.PdfCompressionFormat = true;
            result.PdfOcrAccuracy = true;
            result.PdfOcrEnabled = true;
            result.PdfOcrLanguage = true;
            result.PdfOcrTextPlacement = true;
            result.PdfVersion = true;
            result.TiffCompressionMode = true;
            result.TiffMultipage = true;
            result.UserOverrideEnabled = true;
            result.VrsAutoOrientationEnabled = true;
            result.VrsBlankPageRemovalEnabled = true;
            result.VrsCropEnabled = true;
            result.VrsDeskewEnabled = true;

            // The first entry is the reference that each entry is compared against; an empty list
            // fails at this index before any comparison is made.
            var expexptSettings = exportSettings[0];

            // The reference entry is included in the loop and always matches itself, so it never
            // clears a flag. A cleared flag is never set back, so a property ends up true only if
            // no entry differs from the first.
            foreach (var exportSetting in exportSettings)
            {
                if (exportSetting.AutoOrientationEnabled != expexptSettings.AutoOrientationEnabled)
                {
                    result.VrsAutoOrientationEnabled = false;
                }

                if (exportSetting.BlankPageRemovalEnabled != expexptSettings.BlankPageRemovalEnabled)
                {
                    result.VrsBlankPageRemovalEnabled = false;
                }

                if (exportSetting.ConversionFileType != expexptSettings.ConversionFileType)
                {
                    result.ConversionFileType = false;
                }

                if (exportSetting.CropEnabled != expexptSettings.CropEnabled)
                {
                    result.VrsCropEnabled = false;
                }

                if (exportSetting.DeskewEnabled != expexptSettings.DeskewEnabled)
                {
                    result.VrsDeskewEnabled = false;
                }

                if (exportSetting.InheritFromDestination != expexptSettings.InheritFromDestination)
                {
                    result.InheritFromDestination = false;
                }

                if (exportSetting.JpegQuality != expexptSettings.JpegQuality)
                {
                    result.JpegQuality = false;
                }

                if (exportSetting.PdfCompliance != expexptSettings.PdfCompliance)
                {
                    result.PdfCompliance = false;
                }

                if (exportSetting.PdfCompressionFormat != expexptSettings.PdfCompressionFormat)
                {
                    result.PdfCompressionFormat = false;
                }

                if (exportSetting.PdfOcrAccuracy != expexptSettings.PdfOcrAccuracy)
                {
                    result.PdfOcrAccuracy = false;
                }

                if (exportSetting.PdfOcrEnabled != expexptSettings.PdfOcrEnabled)
                {
                    result.PdfOcrEnabled = false;
                }

                if (exportSetting.PdfOcrLanguage != expexptSettings.PdfOcrLanguage)
                {
                    result.PdfOcrLanguage = false;
                }

                // The settings property PdfTextPlacement is reported under the flag
                // PdfOcrTextPlacement, and the Vrs-prefixed flags above take their values from the
                // unprefixed properties.
                if (exportSetting.PdfTextPlacement != expexptSettings.PdfTextPlacement)
                {
                    result.PdfOcrTextPlacement = false;
                }

                if (exportSetting.PdfVersion != expexptSettings.PdfVersion)
                {
                    result.PdfVersion = false;
                }

                if (exportSetting.TiffCompressionMode != expexptSettings.TiffCompressionMode)
                {
                    result.TiffCompressionMode = false;
                }

                if (exportSetting.TiffMultipage != expexptSettings.TiffMultipage)
                {
                    result.TiffMultipage = false;
                }

                if (exportSetting.UserOverrideEnabled != expexptSettings.UserOverrideEnabled)
                {
                    result.UserOverrideEnabled = false;
                }
            }

            // Example: for three entries whose JpegQuality values are 80, 80 and 90 while all
            // other properties match, only JpegQuality is false in the result.
            return result;
        }

        /// <summary>
        /// Applies an edit to one stored setting: each property whose flag in
        /// request.ExportSettingsChanged is true is overwritten with the value from
        /// request.ExportSettings, and every other property keeps its current value. The passed
        /// object is changed in place and that same instance is returned.
        /// </summary>
        public ExportSettingsXml UpdateSetting(ExportSettingsXml exportSetting, AdminObjectUpdateMulitpleRequest request)
        {
            // Convert comes from the base helper and turns the request's settings into an object
            // whose properties are copied one by one below.
            var updatedSetting = Instance.Convert(request.ExportSettings);
            // These flags alone decide which properties are overwritten; when all of them are
            // false, exportSetting comes back unchanged.
            var updatedFlags = request.ExportSettingsChanged;

            if (updatedFlags.UserOverrideEnabled)
            {
                exportSetting.UserOverrideEnabled = updatedSetting.UserOverrideEnabled;
            }

            if (updatedFlags.InheritFromDestination)
            {
                exportSetting.InheritFromDestination = updatedSetting.InheritFromDestination;
            }

            if (updatedFlags.ConversionFileType)
            {
                exportSetting.ConversionFileType = updatedSetting.ConversionFileType;
            }

            if (updatedFlags.JpegQuality)
            {
                exportSetting.JpegQuality = updatedSetting.JpegQuality;
            }

            if (updatedFlags.TiffMultipage)
            {
                exportSetting.TiffMultipage = updatedSetting.TiffMultipage;
            }

            if (updatedFlags.TiffCompressionMode)
            {
                exportSetting.TiffCompressionMode = updatedSetting.TiffCompressionMode;
            }

            if (updatedFlags.PdfVersion)
            {
                exportSetting.PdfVersion = updatedSetting.PdfVersion;
            }

            if (updatedFlags.PdfOcrEnabled)
            {
                exportSetting.PdfOcrEnabled = updatedSetting.PdfOcrEnabled;
            }

            if (updatedFlags.PdfOcrLanguage)
            {
                exportSetting.PdfOcrLanguage = updatedSetting.PdfOcrLanguage;
            }

            // The flag PdfOcrTextPlacement governs the property PdfTextPlacement, matching the
            // naming used in FindCommonSetting.
            if (updatedFlags.PdfOcrTextPlacement)
            {
                exportSetting.PdfTextPlacement = updatedSetting.PdfTextPlacement;
            }

            if (updatedFlags.PdfOcrAccuracy)
            {
                exportSetting.PdfOcrAccuracy = updatedSetting.PdfOcrAccuracy;
            }

            if (updatedFlags.PdfCompliance)
            {
                exportSetting.PdfCompliance = updatedSetting.PdfCompliance;
            }

            if (updatedFlags.PdfCompressionFormat)
            {
                exportSetting.PdfCompressionFormat = updatedSetting.PdfCompressionFormat;
            }

            return exportSetting;
        }
    }
}
