namespace Galtarix.DORDALIX.Services.Implementation.Legacy.Util
{
    public class JavaDeviceSSOUtil
    {
        public static bool ValidateSSOBypass(params object[] a) { return null; }
        public static string GetSSOUser(params object[] a) { return null; }
        public static global::System.Collections.Generic.Dictionary<string, string> GetSSOMappedActiveDirectoryAttributes(params object[] a) { return null; }
    }
}
