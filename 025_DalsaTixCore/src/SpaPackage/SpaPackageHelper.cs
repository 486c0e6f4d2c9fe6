/*
 * Prepares deployment package settings for storage by encrypting clear-text passwords and
 * replacing them with a mask, and maps one OCR provider name to a fixed combined form.
 * EncryptTransformationSettings walks the setting collection of each capture project, groups the
 * entries by configurable item and item type, and adds an EncryptedPassword entry beside a masked
 * Password or ConnectionString value. The mask "******" also marks values that were already
 * processed, so a second run over the same deployment encrypts nothing again.
 */
namespace DalsaTix.Core.SpaPackage
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.CaptureSolutions;
    using DalsaTix.Core.Model.SpaPackages;
    using System;
    using System.Data.Common;
    using System.Linq;

    public class SpaPackageHelper
    {
        public void EncryptTransformationSettings(PackageDeployment deployment)
        {
            ArgumentValidator.ValidateForNotNull("deployment", deployment);
            foreach (Core.Model.Capture.CaptureProjectSettings projectSettings in deployment.PackageDeploymentItems.CaptureProjectSettings)
            {
                // Grouping by ConfigurableItem and ItemType keeps each password beside the
                // EncryptedPassword entry of the same item; in each group only the first matching
                // Password and the first matching ConnectionString are handled.
                foreach (var setting in projectSettings.CaptureProjectSettingCollection.GroupBy(x => new { x.ConfigurableItem, x.ItemType }))
                {
                    // A value already equal to the mask was encrypted on an earlier pass and is
                    // skipped; any other Password value is encrypted with the Transformation type.
                    var passwordSetting = setting.FirstOrDefault(x => x.Property == "Password" && x.Value != "******");
                    if (passwordSetting != null)
                    {
                        var encryptedPassword = new Core.Model.Capture.CaptureProjectSetting()
                        {
                            ConfigurableItem = passwordSetting.ConfigurableItem,
                            ItemType = passwordSetting.ItemType,
                            Property = "EncryptedPassword",
                            Value = Password.Encrypt(passwordSetting.Value, PasswordType.Transformation),
                            Index = passwordSetting.Index
                        };
                        projectSettings.CaptureProjectSettingCollection.AddOrUpdate(encryptedPassword);
                        // The mask is written only after the encrypted copy is built and stored,
                        // because Encrypt reads the clear value.
                        passwordSetting.Value = "******";
                    }
                    var connectionStringSetting = setting.FirstOrDefault(x => x.Property == "ConnectionString" && !String.IsNullOrEmpty(x.Value));
                    if (connectionStringSetting != null)
                    {
                        // Parsing the string as key/value pairs lets only its Password key be
                        // encrypted, with the Server type; for "Server=x;Password=abc", abc is
                        // encrypted and replaced by the mask.
                        var connectionStringBuilder = new DbConnectionStringBuilder();
                        connectionStringBuilder.ConnectionString = connectionStringSetting.Value;
                        // TryGetValue leaves passwordValue null when the string has no Password
                        // key, so such connection strings are left as they are.
                        connectionStringBuilder.TryGetValue("Password", out object passwordValue);
                        if (passwordValue != null && passwordValue.ToString() != "******")
                        {
                            var encryptedPassword = new Core.Model.Capture.CaptureProjectSetting()
                            {
                                ConfigurableItem = connectionStringSetting.ConfigurableItem,
                                ItemType = connectionStringSetting.ItemType,
                                Property = "EncryptedPassword",
                                Value = Password.Encrypt(passwordValue.ToString(), PasswordType.Server),
                                Index = connectionStringSetting.Index
                            };
                            projectSettings.CaptureProjectSettingCollection.AddOrUpdate(encryptedPassword);
                            connectionStringBuilder["Password"] = "******";
                            // The rebuilt string is written back, so the other keys stay and only
                            // the mask replaces the password.
                            connectionStringSetting.Value = connectionStringBuilder.ConnectionString;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Used to remove the Capture OCR providers version
        /// </summary>
        public string NormalizeOCRProviderName(CaptureSolution captureSolution)
        {
            ArgumentValidator.ValidateForNotNull("captureSolution", captureSolution);
            // Only a name exactly equal to Tungsten, ignoring case, is replaced by the fixed
            // suffixed name. Null, empty and every other name are returned as given. For example,
            // "tungsten" returns "Tungsten452D39DCDD7B411ABAD4618D633C71F8", while "Tungsten 11"
            // is returned unchanged.
            var ocrProviderName = captureSolution.OCRProviderIdentity?.Name;

            // Old name
            return string.IsNullOrEmpty(ocrProviderName)
                || !ocrProviderName.Equals("Tungsten", StringComparison.OrdinalIgnoreCase)
                || ocrProviderName.Contains("452D39DCDD7B411ABAD4618D633C71F8")
                ? ocrProviderName
                // The name that fits for all version
                : "Tungsten452D39DCDD7B411ABAD4618D633C71F8";
        }
    }
}
