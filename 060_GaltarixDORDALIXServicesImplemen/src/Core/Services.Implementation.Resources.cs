namespace Galtarix.DORDALIX.Services.Implementation.Resources
{
    public static class DataLayerSettings
    {
    }

    public class CommonResources
    {
        public static global::System.Resources.ResourceManager ResourceManager { get; set; }
    }

    public class ServiceResources
    {
        public static global::DummyNs.D__ServiceResources__ErrorMsgFieldInvalidEntry ErrorMsgFieldInvalidEntry { get; set; }
        public static string ErrorMsgMissingRequireField { get; set; }
        public static string ErrorMsgFailDateValidation { get; set; }
        public static string ErrorMsgFailTypeValidation { get; set; }
        public static string LabelBackShortcut { get; set; }
        public static string ErrorMsgClientIsNotLicensed { get; set; }
        public static string ErrorMsgLowDiskSpace { get; set; }
        public static string ErrorMsgUsernameOrPasswordInvalid { get; set; }
        public static string ErrorMsgAccountIsLockedOut { get; set; }
        public static global::DummyNs.D__ServiceResources__ErrorMsgSessionIDInvalid ErrorMsgSessionIDInvalid { get; set; }
        public static global::DummyNs.D__ServiceResources__ErrorMsgDestinationShortcutInvalid ErrorMsgDestinationShortcutInvalid { get; set; }
        public static global::DummyNs.D__ServiceResources__ErrorMsgJobIDInvalid ErrorMsgJobIDInvalid { get; set; }
        public static string ErrorMsgGeneral { get; set; }
        public static global::DummyNs.D__ServiceResources__ErrorMsgNoClientIDSpecified ErrorMsgNoClientIDSpecified { get; set; }
        public static global::DummyNs.D__ServiceResources__ErrorMsgValidateAPIKey ErrorMsgValidateAPIKey { get; set; }
        public static global::DummyNs.D__ServiceResources__ErrorMsgNoAPIKeySpecified ErrorMsgNoAPIKeySpecified { get; set; }
        public static string ErrorMsgAPIKeyInvalid { get; set; }
        public static global::DummyNs.D__ServiceResources__ErrorMsgExistingRegistrationFound ErrorMsgExistingRegistrationFound { get; set; }
        public static global::DummyNs.D__ServiceResources__ErrorMsgNoUsernameSpecified ErrorMsgNoUsernameSpecified { get; set; }
        public static global::DummyNs.D__ServiceResources__ErrorMsgNoExistingRegistrationFound ErrorMsgNoExistingRegistrationFound { get; set; }
        public static string ErrorMsgInvalidPageIdNegative { get; set; }
        public static string ErrorMsgInvalidPageId { get; set; }
        public static string ErrorMsgInvalidPartIdNegative { get; set; }
        public static string ErrorMsgInvalidPartId { get; set; }
        public static global::DummyNs.D__ServiceResources__ErrorMsgNoCurrentIndexFieldSpecified ErrorMsgNoCurrentIndexFieldSpecified { get; set; }
        public static string ErrorMsgJobIdIsExisting { get; set; }
    }
}
