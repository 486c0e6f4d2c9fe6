/*
 * Turns device button and admin scan settings into the thin client's response shapes. The
 * ButtonConfigurationResponse overload copies its fields across and fills ClientScanSetting
 * through the AdminScanSetting overload. That overload builds a ScanSettings from the admin
 * values, sending the DPI and color mode fields through two private helpers. The helpers replace a
 * Disabled DPI and an Automatic color mode, and remove those choices from the suggested values.
 * The helpers change the suggested-value lists they receive, not copies of those lists.
 */
using Galtarix.Common.Utils;
using Galtarix.DORDALIX.DataModel.Common.Settings.Image;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.Helpers.Resources;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Thinclient;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Contracts.ThinClient;
using Galtarix.DORDALIX.Services.Implementation.Helper;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.WCF;
using System;
using System.Collections.Generic;
using System.ServiceModel.Activation;
using System.Web;

namespace Galtarix.DORDALIX.Services.Implementation.ThinClient.Helpers
{
    public class ThinclientScanSettingHelper
    {
        /// <summary>
        /// Shared instance. The constructor is private and the class holds no fields, so calls made
        /// through it share no state.
        /// </summary>
        public static ThinclientScanSettingHelper Instance = new ThinclientScanSettingHelper();
        private ThinclientScanSettingHelper()
        {
        }

        /// <summary>
        /// ClientScanSetting is the only field that is computed rather than copied. It runs
        /// ScanSettings through the other overload, which edits the DPI and color mode
        /// suggested-value lists reachable from that object.
        /// </summary>
        public ButtonConfigResponse Convert(Galtarix.DORDALIX.DataModel.WCF.Devices.ButtonConfigurationResponse buttonConfigurationResponse)
        {
            ButtonConfigResponse buttonConfigResponse = new ButtonConfigResponse()
            {
                ExportSettings = buttonConfigurationResponse.ExportSettings,
                Fields = buttonConfigurationResponse.Fields,
                IsValid = buttonConfigurationResponse.IsValid,
                IsValidationFields = buttonConfigurationResponse.IsValidationFields,
                ScanSettings = buttonConfigurationResponse.ScanSettings,
                ValidateBeforeSubmit = buttonConfigurationResponse.ValidateBeforeSubmit,
                ClientScanSetting = this.Convert(buttonConfigurationResponse.ScanSettings)
            };
            return buttonConfigResponse;
        }

        public ScanSettingResponse Convert(AdminScanSetting adminScanSetting)
        {
            ScanSettings settings = new ScanSettings()
            {
                ScanColorMode = ModifyScanColorMode(adminScanSetting.ScanColorMode),
                MaximizeQualityOverSpeedEnabled = adminScanSetting.MaximizeQualityOverSpeedEnabled,
                IgnoreBackgroundColorEnabled = false,
                ScanDpi = ModifyScanDpi(adminScanSetting.ScanDpi),
                DeskewEnabled = adminScanSetting.DeskewEnabled,
                AutoCropEnabled = adminScanSetting.AutoCropEnabled,
                BlankPageRemovalEnabled = adminScanSetting.BlankPageRemovalEnabled,
                AutoOrientationEnabled = adminScanSetting.AutoOrientationEnabled,
                DuplexEnabled = ((SideMode)Enum.Parse(typeof(SideMode), adminScanSetting.SideMode.Value.Value) == SideMode.DuplexSideMode),
                PaperSize = adminScanSetting.PaperSize,
                FeederSource = adminScanSetting.FeederSource,
                PageOrientation = adminScanSetting.PageOrientation
            };
            ScanSettingResponse scanSettingResponse = new ScanSettingResponse()
            {
                Settings = settings
            };
            return scanSettingResponse;
        }


        /// <summary>
        /// Example: a Disabled value becomes Dpi300, and suggestions [Disabled, Dpi300] become
        /// [Dpi300]. Remove drops only the first Disabled entry, so a duplicate Disabled entry
        /// would stay in the list.
        /// </summary>
        private AdminDestinationField ModifyScanDpi(AdminDestinationField scanDpi)
        {
            if (scanDpi.Value.Value == ImageDpi.Disabled.ToString())
            {
                scanDpi.Value = new AdminDestinationFieldValue(ImageDpi.Dpi300.ToString());
            }

            AdminDestinationFieldValue adminDestinationFieldValue = scanDpi.SuggestedValues.Find(a => a.Value == ImageDpi.Disabled.ToString());
            if (adminDestinationFieldValue != null)
            {
                scanDpi.SuggestedValues.Remove(adminDestinationFieldValue);
            }

            return scanDpi;
        }

        /// <summary>
        /// Swaps a current Automatic value for the black-and-white 1BPP mode. RemoveAll runs last,
        /// so the list ends with no Automatic entry at all. That includes the entry added on the
        /// first line and any duplicates.
        /// </summary>
        private AdminDestinationField ModifyScanColorMode(AdminDestinationField scanColorMode)
        {
            scanColorMode.SuggestedValues.Add(new AdminDestinationFieldValue("Automatic", ThinClientResources.ScanColorMode_Automatic));
            if (scanColorMode.Value.Value == ColorMode.Automatic.ToString())
            {
                scanColorMode.Value = new AdminDestinationFieldValue(ColorMode.ColorMode1BPP.ToString(), DataModelHelperResources.ColorModeBlackAndWhite);
            }

            AdminDestinationFieldValue colorModeAutomatic = scanColorMode.SuggestedValues.Find(a => a.Value == ColorMode.Automatic.ToString());
            if (colorModeAutomatic != null)
            {
                scanColorMode.SuggestedValues.RemoveAll(a => a.Value == ColorMode.Automatic.ToString());
            }

            return scanColorMode;
        }
    }
}
