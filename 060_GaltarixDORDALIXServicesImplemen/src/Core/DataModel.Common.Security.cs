namespace Galtarix.DORDALIX.DataModel.Common.Security
{
    public class DestinationFieldValue
    {
    }

    public class DeviceSession : global::Galtarix.DORDALIX.DataModel.Common.ModelObject
    {
        public global::Galtarix.DORDALIX.DataModel.Common.Security.Session Session { get; set; }
        public global::DummyNs.D__DeviceSession__GetParameters GetParameters(params object[] a) { return null; }
        public global::DummyNs.D__DeviceSession__SetParameters SetParameters(params object[] a) { return null; }
        public string DeviceSessionID { get; set; }
    }


    public class HttpAcceptLanguage
    {
        public global::System.Globalization.CultureInfo CultureInfo { get; set; }
    }

    public interface IAuthenticationToken
    {
        string Name { get; set; }
        string Identity { get; set; }
        string UserID { get; set; }
        bool IsAuthenticated { get; set; }
        string EmailAddress { get; set; }
        global::DummyNs.D__IAuthenticationToken__SessionID SessionID { get; set; }
        global::DummyNs.D__IAuthenticationToken__Groups Groups { get; set; }
        string AuthenticationError { get; set; }
        bool IsLockedOut { get; set; }
    }

    public class SearchListEntry
    {
    }

    public class TaldeRoDestination
    {
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut> GetShortcutsForUserOrderByName(params object[] a) { return null; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Setup.Category> GetCategoriesByName(params object[] a) { return null; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.Category GetCategoryByPath(params object[] a) { return null; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Setup.Category> GetCategoriesById(params object[] a) { return null; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Setup.Category> GetCategoriesForUserOrderByName(params object[] a) { return null; }
        public global::DummyNs.D__TaldeRoDestination__GetShortcutsOrderByName GetShortcutsOrderByName(params object[] a) { return null; }
        public global::DummyNs.D__TaldeRoDestination__GetCategoriesOrderByName GetCategoriesOrderByName(params object[] a) { return null; }
    }

    public class TaldeRoScanActivityDestination
    {
        public static global::DummyNs.D__TaldeRoScanActivityDestination__GetActivityNameFromFormVersion GetActivityNameFromFormVersion(params object[] a) { return null; }
        public static global::DummyNs.D__TaldeRoScanActivityDestination__GetNodeIdFromFormVersion GetNodeIdFromFormVersion(params object[] a) { return null; }
        public static global::DummyNs.D__TaldeRoScanActivityDestination__GetEmbeddedProcessCountFromFormVersion GetEmbeddedProcessCountFromFormVersion(params object[] a) { return null; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut> GetShortcutsForUserOrderByName(params object[] a) { return null; }
        public static global::DummyNs.D__TaldeRoScanActivityDestination__IsValidManufacturer IsValidManufacturer(params object[] a) { return null; }
        public static string BuildGlobalIdString(params object[] a) { return null; }
    }

    public class UserSession : global::Galtarix.DORDALIX.DataModel.Common.ModelObject
    {
        public global::Galtarix.DORDALIX.DataModel.Common.Security.Session Session { get; set; }
        public string Name { get; set; }
        public string UserID { get; set; }
        public string Identity { get; set; }
        public string Options { get; set; }
        public global::DummyNs.D__UserSession__Token Token { get; set; }
        public global::System.DateTime Created { get; set; }
        public global::System.DateTime Updated { get; set; }
    }

    public class UserSessionOptionsXml
    {
        public static global::Galtarix.DORDALIX.DataModel.Common.Security.UserSessionOptionsXml FromXml(params object[] a) { return null; }
        public global::DummyNs.D__UserSessionOptionsXml__SessionIdFromToken SessionIdFromToken { get; set; }
        public string ToXml(params object[] a) { return null; }
        public string UserPassword { get; set; }
        public string UserEmailAddress { get; set; }
        public global::DummyNs.D__UserSessionOptionsXml__Permissions Permissions { get; set; }
        public global::Galtarix.DORDALIX.Security.DordalixSession.ModuleName Application { get; set; }
    }

    public class UserInfo : global::Galtarix.DORDALIX.DataModel.Common.ModelObject
    {
        public string Options { get; set; }
        public string UserID { get; set; }
        public string UserIdentity { get; set; }
    }

    public class AzureEnvironment
    {
        public static bool IsAzureEnvironment { get; set; }
    }

    public enum DordalixPermissions
    {
        Admin,
    }

    public enum DordalixRestErrorCodes
    {
        GenericSuccess,
    }

    public interface IAuthenticator
    {
        global::Galtarix.DORDALIX.DataModel.Common.Security.IAuthenticationToken ResolveUserByIdentity(params object[] a);
        global::Galtarix.DORDALIX.DataModel.Common.Security.IAuthenticationToken ResolveUser(params object[] a);
        global::DummyNs.D__IAuthenticator__LogOff LogOff(params object[] a);
    }

    public interface IDordalixLicenseManager
    {
        global::DummyNs.D__IDordalixLicenseManager__VerifyThinClientLicenses VerifyThinClientLicenses(params object[] a);
        bool? HasLimitedUserLicense { get; set; }
    }

    public class IntegratedWindowsAuthenticationListener
    {
        public global::DummyNs.D__IntegratedWindowsAuthenticationListener__Negotiate Negotiate(params object[] a) { return null; }
    }

    public class ResourceCultures
    {
        public bool IsCultureAvalable(params object[] a) { return null; }
    }

    public class SafeThreadCultureSwitch
    {
        public static global::DummyNs.D__SafeThreadCultureSwitch__PushCulture PushCulture(params object[] a) { return null; }
    }

    public class UserSessionHelper
    {
        public static global::DummyNs.D__UserSessionHelper__Delete Delete(params object[] a) { return null; }
        public static global::DummyNs.D__UserSessionHelper__Verify Verify(params object[] a) { return null; }
    }
}

namespace Galtarix.DORDALIX.DataModel.Common.Security
{
    /// <summary>
    /// A log-in session; device and user sessions refer to it.
    /// </summary>
    public class Session : Galtarix.DORDALIX.DataModel.Common.ModelObject
    {
        public System.Guid SessionID { get; set; }
    }
}
