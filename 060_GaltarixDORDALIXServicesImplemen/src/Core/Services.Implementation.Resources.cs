using System.Resources;

namespace Galtarix.DORDALIX.Services.Implementation.Resources
{
    public static class DataLayerSettings
    {
    }

    public class CommonResources
    {
        public static ResourceManager ResourceManager { get; set; }
    }

    public class ServiceResources
    {
        public static string ErrorMsgFieldInvalidEntry { get; set; }
        public static string ErrorMsgMissingRequireField { get; set; }
        public static string ErrorMsgFailDateValidation { get; set; }
        public static string ErrorMsgFailTypeValidation { get; set; }
        public static string LabelBackShortcut { get; set; }
        public static string ErrorMsgClientIsNotLicensed { get; set; }
        public static string ErrorMsgLowDiskSpace { get; set; }
        public static string ErrorMsgUsernameOrPasswordInvalid { get; set; }
        public static string ErrorMsgAccountIsLockedOut { get; set; }
        public static string ErrorMsgSessionIDInvalid { get; set; }
        public static string ErrorMsgDestinationShortcutInvalid { get; set; }
        public static string ErrorMsgJobIDInvalid { get; set; }
        public static string ErrorMsgGeneral { get; set; }
        public static string ErrorMsgNoClientIDSpecified { get; set; }
        public static string ErrorMsgValidateAPIKey { get; set; }
        public static string ErrorMsgNoAPIKeySpecified { get; set; }
        public static string ErrorMsgAPIKeyInvalid { get; set; }
        public static string ErrorMsgExistingRegistrationFound { get; set; }
        public static string ErrorMsgNoUsernameSpecified { get; set; }
        public static string ErrorMsgNoExistingRegistrationFound { get; set; }
        public static string ErrorMsgInvalidPageIdNegative { get; set; }
        public static string ErrorMsgInvalidPageId { get; set; }
        public static string ErrorMsgInvalidPartIdNegative { get; set; }
        public static string ErrorMsgInvalidPartId { get; set; }
        public static string ErrorMsgNoCurrentIndexFieldSpecified { get; set; }
        public static string ErrorMsgJobIdIsExisting { get; set; }
    }
}
