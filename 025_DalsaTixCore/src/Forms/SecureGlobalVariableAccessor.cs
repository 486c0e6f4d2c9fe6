/*
 * Turns a stored session-variable value back into its plain form. When the input's text is a JSON
 * object with "value", "isSecure" and "name", a non-secure entry yields its "value" text. A secure
 * entry is looked up by name in the variable repository, and its hex "value" is decrypted with the
 * global security key and a salt built from that variable's id. Any other input is returned
 * unchanged.
 */
namespace DalsaTix.Core.Forms
{
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Variables;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using JsonConverter = DalsaTix.Common.Xml.JsonConverter;
    using System;

    /// <summary>
    /// Provides helper methods for accessing secure global variables.
    /// </summary>
    public static class SecureGlobalVariableAccessor
    {
        /// <summary>
        /// Decrypts Secure/Encrypted Session Variables
        /// </summary>
        /// <param name="encryptedValue">Encrypted Session Variable's String</param>
        /// <returns>Decrypt Session Variables's String</returns>
        public static object DecryptSecureSessionVariable(object encryptedValue)
        {
            // The default result is the input itself, returned when it is null, blank, not JSON,
            // or lacks any of the three keys.
            object returnvalue = encryptedValue;

            try
            {
                if (encryptedValue != null && !string.IsNullOrWhiteSpace(encryptedValue.ToString()))
                {
                    // Every backslash is removed before the JSON test, so that an escaped JSON
                    // string can parse.
                    string Value = encryptedValue.ToString().Replace("\\", string.Empty);
                    if (JsonConverter.IsJsonFormat(Value))
                    {
                        var jsonObject = JsonConvert.DeserializeObject(Value) as JObject;

                        if (jsonObject != null && jsonObject.ContainsKey("value") && jsonObject.ContainsKey("isSecure") && jsonObject.ContainsKey("name"))
                        {
                            var EncryptedStrVal = jsonObject["value"]?.ToString();
                            var Name = jsonObject["name"]?.ToString();
                            // A missing or null "isSecure" counts as false.
                            bool IsSecure = jsonObject["isSecure"]?.ToObject<bool>() ?? false;

                            if (IsSecure)
                            {
                                var variableRepository = RepositoryFactory.CreateVariableRepository();
                                var sVarId = new SessionVariableIdentity { Name = Name };
                                // If no session variable has this name, nothing is decrypted and
                                // the original input is returned.
                                var sVar = variableRepository.GetSessionVariableByName(sVarId);
                                if (sVar != null && !string.IsNullOrEmpty(EncryptedStrVal) && (IsSecure || EncryptedStrVal.Length > 32))
                                {
                                    // The salt comes from the stored variable's id, so decryption
                                    // needs the repository record as well as the JSON.
                                    returnvalue = CryptoHelper.DecryptFromHexString(EncryptedStrVal, GlobalSettings.SecurityKey, CryptoHelper.GetAesSaltValue(sVar.Identity.Id));
                                }
                            }
                            else
                            {
                                // A non-secure value comes back as text, or as null when "value"
                                // is null.
                                returnvalue = EncryptedStrVal;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a parse or decryption error, goes to ExceptionHandler, and
                // the exception it returns is thrown instead of a partial result.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return returnvalue;

        }
    }
}
