/*
 * Supports editing scan settings for several administrative objects at once. FindCommonSetting
 * checks every setting in a list against the first and returns one flag per property that stays
 * true only while all entries agree. UpdateSetting copies, from an update request onto one
 * existing setting, just the properties whose changed-flag is set, and leaves the others alone.
 * Both rely on the single shared Instance, which hands the thin client resource manager to the
 * base helper.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using System.Collections.Generic;

    using Galtarix.DORDALIX.DataModel.Common.Setup;
    using Galtarix.DORDALIX.DataModel.Common.Settings.Scan;
    using Galtarix.DORDALIX.DataModel.Helpers;
    using Galtarix.DORDALIX.DataModel.WCF.Administrative;
    using Galtarix.DORDALIX.Services.Implementation.Resources;

    public class AdminScanSettingHelper : ScanSettingHelper
    {
        /// <summary>
        /// Created once when the type is initialised; the constructor is private, and UpdateSetting
        /// reaches Convert through this field rather than through the current object.
        /// </summary>
        public static AdminScanSettingHelper Instance = new AdminScanSettingHelper();

        private AdminScanSettingHelper() :
            base(ThinClientResources.ResourceManager)
        {
        }

        /// <summary>
        /// The list must hold at least one entry. All 16 flags start true and each is cleared as
        /// soon as any entry's property differs from the first entry's, so a single-entry list
        /// returns every flag true.
        /// </summary>
        public AdminScanSettingFlags FindCommonSetting(IList<ScanSettingsXml> scanSettings)
        {
            var result = new AdminScanSettingFlags();

            // Setting everything to true is necessary because the following loop will then set it to false if one instance of theses settings isn't common
            result.AutoCropEnabled = true;
            result.AutoOrientationEnabled = true;
            result.BlankPageRemovalEnabled = true;
            result.DeskewEnabled = true;
            result.EVRSSettings = true;
            result.FeederSource = true;
            result.InheritFromDestination = true;
            result.LongEdgeLength = true;
            result.MaximizeQualityOverSpeedEnabled = true;
            result.PageOrientation = true;
            result.PaperSize = true;
            result.SaveOriginalImagesBeforeProcessing = true;
            result.ScanColorMode = true;
            result.ScanDpi = true;
            result.ShortEdgeLength = true;
            result.SideMode = true;

            // Baseline for all comparisons; an empty list fails at this index before the loop
            // runs.
            var expectedSettings = scanSettings[0];

            // The baseline itself is visited too and always matches, so it never clears a flag;
            // once cleared, a flag stays false for the rest of the loop.
            foreach (var scanSetting in scanSettings)
            {
                // Flags ending in Enabled, such as AutoCropEnabled, correspond to settings
                // properties without that suffix, such as AutoCrop; the other flags share their
                // property's name.
                if (scanSetting.AutoCrop != expectedSettings.AutoCrop)
                {
                    result.AutoCropEnabled = false;
                }

                if (scanSetting.AutoOrientation != expectedSettings.AutoOrientation)
                {
                    result.AutoOrientationEnabled = false;
                }

                if (scanSetting.BlankPageRemoval != expectedSettings.BlankPageRemoval)
                {
                    result.BlankPageRemovalEnabled = false;
                }

                if (scanSetting.Deskew != expectedSettings.Deskew)
                {
                    result.DeskewEnabled = false;
                }

                if (scanSetting.EVRSSettings != expectedSettings.EVRSSettings)
                {
                    result.EVRSSettings = false;
                }

                if (scanSetting.FeederSource != expectedSettings.FeederSource)
                {
                    result.FeederSource = false;
                }

                if (scanSetting.InheritFromDestination != expectedSettings.InheritFromDestination)
                {
                    result.InheritFromDestination = false;
                }

                if (scanSetting.LongEdgeLength != expectedSettings.LongEdgeLength)
                {
                    result.LongEdgeLength = false;
                }

                if (scanSetting.MaximizeQualityOverSpeed != expectedSettings.MaximizeQualityOverSpeed)
                {
                    result.MaximizeQualityOverSpeedEnabled = false;
                }

                if (scanSetting.PageOrientation != expectedSettings.PageOrientation)
                {
                    result.PageOrientation = false;
                }

                if (scanSetting.PaperSize != expectedSettings.PaperSize)
                {
                    result.PaperSize = false;
                }

                if (scanSetting.SaveOriginalImagesBeforeProcessing != expectedSettings.SaveOriginalImagesBeforeProcessing)
                {
                    result.SaveOriginalImagesBeforeProcessing = false;
                }

                if (scanSetting.ScanColorMode != expectedSettings.ScanColorMode)
                {
                    result.ScanColorMode = false;
                }

                if (scanSetting.ScanDpi != expectedSettings.ScanDpi)
                {
                    result.ScanDpi = false;
                }

                if (scanSetting.ShortEdgeLength != expectedSettings.ShortEdgeLength)
                {
                    result.ShortEdgeLength = false;
                }

                if (scanSetting.SideMode != expectedSettings.SideMode)
                {
                    result.SideMode = false;
                }
            }

            // Example: if three entries have ScanDpi 300, 300 and 600 and agree on everything
            // else, only ScanDpi comes back false.
            return result;
        }

        /// <summary>
        /// Writes the request's edited values onto scanSetting for each of the 16 properties whose
        /// flag in request.ScanSettingsChanged is true; unflagged properties keep their current
        /// values. The object is changed in place and the same instance is returned.
        /// </summary>
        public ScanSettingsXml UpdateSetting(ScanSettingsXml scanSetting, AdminObjectUpdateMulitpleRequest request)
        {
            // Convert comes from the base helper and turns the request's scan settings into an
            // object whose properties are copied below.
            var updatedSetting = Instance.Convert(request.ScanSettings);
            // With every flag false, scanSetting is returned exactly as it came in; the flag names
            // follow the same Enabled-suffix mapping as FindCommonSetting.
            var updatedFlags = request.ScanSettingsChanged;

            if (updatedFlags.AutoCropEnabled)
            {
                scanSetting.AutoCrop = updatedSetting.AutoCrop;
            }

            if (updatedFlags.AutoOrientationEnabled)
            {
                scanSetting.AutoOrientation = updatedSetting.AutoOrientation;
            }

            if (updatedFlags.BlankPageRemovalEnabled)
            {
                scanSetting.BlankPageRemoval = updatedSetting.BlankPageRemoval;
            }

            if (updatedFlags.DeskewEnabled)
            {
                scanSetting.Deskew = updatedSetting.Deskew;
            }

            if (updatedFlags.EVRSSettings)
            {
                scanSetting.EVRSSettings = updatedSetting.EVRSSettings;
            }

            if (updatedFlags.FeederSource)
            {
                scanSetting.FeederSource = updatedSetting.FeederSource;
            }

            if (updatedFlags.InheritFromDestination)
            {
                scanSetting.InheritFromDestination = updatedSetting.InheritFromDestination;
            }

            if (updatedFlags.LongEdgeLength)
            {
                scanSetting.LongEdgeLength = updatedSetting.LongEdgeLength;
            }

            if (updatedFlags.MaximizeQualityOverSpeedEnabled)
            {
                scanSetting.MaximizeQualityOverSpeed = updatedSetting.MaximizeQualityOverSpeed;
            }

            if (updatedFlags.PageOrientation)
            {
                scanSetting.PageOrientation = updatedSetting.PageOrientation;
            }

            if (updatedFlags.PaperSize)
            {
                scanSetting.PaperSize = updatedSetting.PaperSize;
            }

            if (updatedFlags.SaveOriginalImagesBeforeProcessing)
            {
                scanSetting.SaveOriginalImagesBeforeProcessing = updatedSetting.SaveOriginalImagesBeforeProcessing;
            }

            if (updatedFlags.ScanColorMode)
            {
                scanSetting.ScanColorMode = updatedSetting.ScanColorMode;
            }

            if (updatedFlags.ScanDpi)
            {
                scanSetting.ScanDpi = updatedSetting.ScanDpi;
            }

            if (updatedFlags.ShortEdgeLength)
            {
                scanSetting.ShortEdgeLength = updatedSetting.ShortEdgeLength;
            }

            if (updatedFlags.SideMode)
            {
                scanSetting.SideMode = updatedSetting.SideMode;
            }

            return scanSetting;
        }
    }
}
