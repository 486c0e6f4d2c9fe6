namespace Galtarix.DORDALIX.Security
{
    public class LicenseProcessor
    {
        public global::Galtarix.MobileTransformation.Licensing.LicenseResults ProcessLicenseRequest(params object[] a) { return null; }
    }
}
