/*
 * Static access to resource strings. ServiceResources builds its ResourceManager on first use over
 * the ServiceResources resources embedded in this assembly and keeps it in a static field. Each
 * message property looks up the resource whose key equals the property's name. Lookups happen on
 * every read, so they follow the current thread's UI culture, which DordalixThreadCultureSwitch
 * can change. CommonResources exposes a settable ResourceManager with no default.
 */
using System.Resources;

namespace Galtarix.DORDALIX.Services.Implementation.Resources
{
    public static class DataLayerSettings
    {
    }

    public class CommonResources
    {
        /// <summary>
        /// No value is assigned here; readers get null until a caller sets it.
        /// </summary>
        public static ResourceManager ResourceManager { get; set; }
    }

    /// <summary>
    /// The messages of the services, from ServiceResources.resx (Resources folder of the part), in
    /// the current UI culture.
    /// </summary>
    public class ServiceResources
    {
        /// <summary>
        /// Cache for the manager; null until the first read of ResourceManager.
        /// </summary>
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            // Creates the manager on first access and returns the cached one afterwards. The base
            // name must match the embedded resource's full name, or lookups fail with
            // MissingManifestResourceException.
            get { return resourceMan ?? (resourceMan = new ResourceManager("Galtarix.DORDALIX.Services.Implementation.Resources.ServiceResources", typeof(ServiceResources).Assembly)); }
        }

        /// <summary>
        /// Each property calls GetString with its own name as key, so a renamed property needs a
        /// matching key in the resources; a key missing from them returns null.
        /// </summary>
        public static string ErrorMsgFieldInvalidEntry { get { return ResourceManager.GetString("ErrorMsgFieldInvalidEntry"); } }
        public static string ErrorMsgMissingRequireField { get { return ResourceManager.GetString("ErrorMsgMissingRequireField"); } }
        public static string ErrorMsgFailDateValidation { get { return ResourceManager.GetString("ErrorMsgFailDateValidation"); } }
        public static string ErrorMsgFailTypeValidation { get { return ResourceManager.GetString("ErrorMsgFailTypeValidation"); } }
        public static string LabelBackShortcut { get { return ResourceManager.GetString("LabelBackShortcut"); } }
        public static string ErrorMsgClientIsNotLicensed { get { return ResourceManager.GetString("ErrorMsgClientIsNotLicensed"); } }
        public static string ErrorMsgLowDiskSpace { get { return ResourceManager.GetString("ErrorMsgLowDiskSpace"); } }
        public static string ErrorMsgUsernameOrPasswordInvalid { get { return ResourceManager.GetString("ErrorMsgUsernameOrPasswordInvalid"); } }
        public static string ErrorMsgAccountIsLockedOut { get { return ResourceManager.GetString("ErrorMsgAccountIsLockedOut"); } }
        public static string ErrorMsgSessionIDInvalid { get { return ResourceManager.GetString("ErrorMsgSessionIDInvalid"); } }
        public static string ErrorMsgDestinationShortcutInvalid { get { return ResourceManager.GetString("ErrorMsgDestinationShortcutInvalid"); } }
        public static string ErrorMsgJobIDInvalid { get { return ResourceManager.GetString("ErrorMsgJobIDInvalid"); } }
        public static string ErrorMsgGeneral { get { return ResourceManager.GetString("ErrorMsgGeneral"); } }
        public static string ErrorMsgNoClientIDSpecified { get { return ResourceManager.GetString("ErrorMsgNoClientIDSpecified"); } }
        public static string ErrorMsgValidateAPIKey { get { return ResourceManager.GetString("ErrorMsgValidateAPIKey"); } }
        public static string ErrorMsgNoAPIKeySpecified { get { return ResourceManager.GetString("ErrorMsgNoAPIKeySpecified"); } }
        public static string ErrorMsgAPIKeyInvalid { get { return ResourceManager.GetString("ErrorMsgAPIKeyInvalid"); } }
        public static string ErrorMsgExistingRegistrationFound { get { return ResourceManager.GetString("ErrorMsgExistingRegistrationFound"); } }
        public static string ErrorMsgNoUsernameSpecified { get { return ResourceManager.GetString("ErrorMsgNoUsernameSpecified"); } }
        public static string ErrorMsgNoExistingRegistrationFound { get { return ResourceManager.GetString("ErrorMsgNoExistingRegistrationFound"); } }
        /// <summary>
        /// The page and part ID messages come in pairs, one for negative IDs and one for other
        /// invalid IDs; these properties only return text and do no checking themselves.
        /// </summary>
        public static string ErrorMsgInvalidPageIdNegative { get { return ResourceManager.GetString("ErrorMsgInvalidPageIdNegative"); } }
        public static string ErrorMsgInvalidPageId { get { return ResourceManager.GetString("ErrorMsgInvalidPageId"); } }
        public static string ErrorMsgInvalidPartIdNegative { get { return ResourceManager.GetString("ErrorMsgInvalidPartIdNegative"); } }
        public static string ErrorMsgInvalidPartId { get { return ResourceManager.GetString("ErrorMsgInvalidPartId"); } }
        public static string ErrorMsgNoCurrentIndexFieldSpecified { get { return ResourceManager.GetString("ErrorMsgNoCurrentIndexFieldSpecified"); } }
        public static string ErrorMsgJobIdIsExisting { get { return ResourceManager.GetString("ErrorMsgJobIdIsExisting"); } }
    }
}
