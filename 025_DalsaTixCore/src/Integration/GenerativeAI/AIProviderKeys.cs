/*
 * Encrypts, decrypts and masks the two AI provider API keys (main and vision) held on a dynamic
 * settings object, handing the results back through ref parameters. Each path that encrypts or
 * decrypts uses a salt fetched for the provider ID and a security key read from the server, both
 * obtained through GetSaltAndSecurityKey. Masking decrypts first, then shows at most the last five
 * characters of each key behind a fixed run of asterisks.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Integration.GenerativeAI
{
    public static class AIProviderKeys
    {
        /// <summary>
        /// Copies both keys from settings into the outputs, then encrypts only the ones that need
        /// it. On upgrade both are encrypted; otherwise only each key whose changed flag is set is
        /// encrypted. Any key left alone is passed through exactly as settings holds it.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This us required")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "This us required")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "This is required")]
        public static void EncryptAIProviderApiKeys(string providerId, dynamic settings, ref string apiKey, ref string visionApiKey, bool isUpgrade)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("settings", settings);

            string salt = null;

            string securityKey = null;

            apiKey = settings.ApiKey;
            visionApiKey = settings.VisionApiKey;

            // Salt and security key are fetched only when an encryption call follows; otherwise
            // they stay null and are never used.
            if (settings.ApiKeyChanged || settings.VisionApiKeyChanged || isUpgrade)
            {
                securityKey = GetSaltAndSecurityKey(providerId, ref salt);
            }

            if (isUpgrade)
            {
                apiKey = DalsaTix.Common.Security.PasswordEncryption.EncryptPassword(settings.ApiKey, salt, securityKey);
                visionApiKey = DalsaTix.Common.Security.PasswordEncryption.EncryptPassword(settings.VisionApiKey, salt, securityKey);
            }
            else
            {
                if (settings.ApiKeyChanged)
                {
                    apiKey = DalsaTix.Common.Security.PasswordEncryption.EncryptPassword(settings.ApiKey, salt, securityKey);
                }

                if (settings.VisionApiKeyChanged)
                {
                    visionApiKey = DalsaTix.Common.Security.PasswordEncryption.EncryptPassword(settings.VisionApiKey, salt, securityKey);
                }
            }
        }

        /// <summary>
        /// The main key is always decrypted. The vision key is decrypted only when it is non-empty;
        /// otherwise visionApiKey keeps whatever value the caller passed in.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "This is required")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "This is required")]
        public static void DecryptAIProviderApiKeys(string providerId, dynamic settings, ref string apiKey, ref string visionApiKey)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("settings", settings);

            string salt = null;

            string securityKey = GetSaltAndSecurityKey(providerId, ref salt);

            apiKey = DalsaTix.Common.Security.PasswordEncryption.DecryptPassword(settings.ApiKey, salt, securityKey);

            if (!string.IsNullOrEmpty(settings.VisionApiKey))
            {
                visionApiKey = DalsaTix.Common.Security.PasswordEncryption.DecryptPassword(settings.VisionApiKey, salt, securityKey);
            }
        }

        /// <summary>
        /// Produces display values instead of plain keys, taking the plain values from
        /// DecryptAIProviderApiKeys.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "This is required")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "This is required")]
        public static void MaskAIProviderApiKeys(string providerId, dynamic settings, ref string apiKey, ref string visionApiKey)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("settings", settings);

            DecryptAIProviderApiKeys(providerId, settings, ref apiKey, ref visionApiKey);

            string tempApiKey = apiKey;

            // For example, a decrypted key "abcdefgh1234" becomes fifteen asterisks followed by
            // "h1234". A key of five characters or fewer is appended whole, and null gives only
            // the asterisks.
            if (tempApiKey != null && tempApiKey.Length > 5)
            {
                apiKey = $"***************{tempApiKey.Substring(tempApiKey.Length - 5)}";
            }
            else
            {
                apiKey = $"***************{tempApiKey}";
            }

            // This is the same condition DecryptAIProviderApiKeys uses, so only a vision key that
            // was actually decrypted gets masked.
            if (!string.IsNullOrEmpty(settings.VisionApiKey))
            {
                tempApiKey = visionApiKey;
                if (tempApiKey != null && tempApiKey.Length > 5)
                {
                    visionApiKey = $"***************{tempApiKey.Substring(tempApiKey.Length - 5)}";
                }
                else
                {
                    visionApiKey = $"***************{tempApiKey}";
                }
            }
        }

        /// <summary>
        /// The salt is looked up by provider ID, and a new ServerReader supplies the security key
        /// on every call.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "This is required")]
        private static string GetSaltAndSecurityKey(string providerId, ref string salt)
        {
            salt = DalsaTix.Common.Security.PasswordEncryption.GetAesSaltValue(providerId);

            DalsaTix.Core.Server.ServerReader serverReader = new DalsaTix.Core.Server.ServerReader();

            return serverReader.GetSecurityKey();
        }
    }
}
