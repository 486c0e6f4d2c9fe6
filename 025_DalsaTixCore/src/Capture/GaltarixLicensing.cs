/*
 * Wraps license elements into the base64Binary payload types of several service proxy namespaces,
 * so each service call gets a value of the type its proxy expects. Every method takes the same
 * path: it calls License.GetLicenseElement with its own arguments, passes the result through
 * License.ToStringArray, stores that in the Text of a newly created payload and returns it. The
 * class is static and has no fields, so calls share no state and need no order. The methods differ
 * only in which License overload they call (one, three or four arguments) and which namespace's
 * base64Binary they build.
 */
using DalsaTix.Core.Worker.ConnectorService;
using DalsaTix.Core.TestingService2;
using DalsaTix.Core.Native;
using base64Binary = DalsaTix.Core.Worker.ConnectorService.base64Binary;

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// These attributes only silence code-analysis warnings for the class. SuppressMessageAttribute
    /// is conditional on the CODE_ANALYSIS symbol, so removing or changing them alters analyzer
    /// output only, never run-time behaviour.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "As part of porting")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "temp code change")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
    public static class GaltarixLicensing
    {
        /// <summary>
        /// Builds a ConnectorService payload from License's one-argument overload. A null or
        /// unexpected function value goes straight to License. Nothing here catches exceptions, so
        /// a throw from License or ToStringArray leaves the method without any payload.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "As part of porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "temp code change")]
        public static base64Binary GetLicenseElement(string function)
        {
            // The bare name base64Binary binds to ConnectorService through the alias at the top.
            // TestingService2 is also imported and defines its own base64Binary, so without that
            // alias this name would be ambiguous and would not compile.
            base64Binary result = new base64Binary();

            // Only Text is set here. Any other member of the payload keeps whatever its
            // constructor gives it.
            result.Text = License.ToStringArray(License.GetLicenseElement(function));
            return result;
        }

        /// <summary>
        /// Passes the credentials to License unchanged and returns the same ConnectorService type
        /// as the one-argument form. Callers choose between the two only by whether they have
        /// credentials to pass.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "As part of porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "temp code change")]
        public static base64Binary GetLicenseElement(string function, string userName, string password)
        {
            base64Binary result = new base64Binary();

            result.Text = License.ToStringArray(License.GetLicenseElement(function, userName, password));
            return result;
        }

        /// <summary>
        /// Builds a TestingService2 payload. Its body is identical to GetAlbinLicenseElement2 with
        /// the same parameters, so a change to how the element is produced must be made in both for
        /// them to keep returning the same Text.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "As part of porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "temp code change")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Need method name")]
        public static TestingService2.base64Binary GetAlbinLicenseElement(string function, string userName, string password)
        {
            // The qualified name TestingService2 is found as a namespace under the enclosing
            // DalsaTix.Core. That selects the TestingService2 type even though the alias maps the
            // bare name to ConnectorService.
            TestingService2.base64Binary result = new TestingService2.base64Binary();

            result.Text = License.ToStringArray(License.GetLicenseElement(function, userName, password));
            return result;
        }

        /// <summary>
        /// Same parameters, License call and return type as the three-argument
        /// GetAlbinLicenseElement.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "As part of porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "temp code change")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Need method name")]
        public static DalsaTix.Core.TestingService2.base64Binary GetAlbinLicenseElement2(string function, string userName, string password)
        {
            TestingService2.base64Binary result = new TestingService2.base64Binary();

            result.Text = License.ToStringArray(License.GetLicenseElement(function, userName, password));
            return result;
        }

        /// <summary>
        /// Matches the one-argument GetAlbinLicenseElement line for line, so both give callers the
        /// same TestingService2 payload.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "As part of porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "temp code change")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Need method name")]
        public static DalsaTix.Core.TestingService2.base64Binary GetAlbinLicenseElement2(string function)
        {
            TestingService2.base64Binary result = new TestingService2.base64Binary();

            result.Text = License.ToStringArray(License.GetLicenseElement(function));
            return result;
        }

        /// <summary>
        /// One-argument TestingService2 variant. It uses the same License overload as the
        /// ConnectorService GetLicenseElement(function).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "As part of porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "temp code change")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "Need method name")]
        public static DalsaTix.Core.TestingService2.base64Binary GetAlbinLicenseElement(string function)
        {
            TestingService2.base64Binary result = new TestingService2.base64Binary();

            result.Text = License.ToStringArray(License.GetLicenseElement(function));
            return result;
        }

        /// <summary>
        /// Returns a ConfigurationService2 payload but takes no licenseBits, so it calls License's
        /// three-argument overload, unlike GetConfigLicenseElement2.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "As part of porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "temp code change")]
        public static DalsaTix.Core.ConfigurationService2.base64Binary GetConfigLicenseElement3(string function, string userName, string password)
        {
            // ConfigurationService2 has no using directive. Like TestingService2, it is found
            // through the enclosing DalsaTix.Core namespace.
            ConfigurationService2.base64Binary result = new ConfigurationService2.base64Binary();

            result.Text = License.ToStringArray(License.GetLicenseElement(function, userName, password));
            return result;
        }

        /// <summary>
        /// licenseBits goes unchanged as the fourth argument. There is no range check here, so zero
        /// or negative values reach License as given.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "As part of porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "temp code change")]
        public static DalsaTix.Core.ConfigurationService2.base64Binary GetConfigLicenseElement2(string function, string userName, string password, int licenseBits)
        {
            ConfigurationService2.base64Binary result = new ConfigurationService2.base64Binary();

            // This is one of only two calls in the class to License's four-argument overload; the
            // other is in GetConfigLicenseElement.
            result.Text = License.ToStringArray(License.GetLicenseElement(function, userName, password, licenseBits));
            return result;
        }

        /// <summary>
        /// Takes the same four arguments and makes the same License call as
        /// GetConfigLicenseElement2, but returns the ConfigurationService payload. Callers choose
        /// between them by which proxy will consume the value.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "As part of porting")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "temp code change")]
        public static DalsaTix.Core.ConfigurationService.base64Binary GetConfigLicenseElement(string function, string userName, string password, int licenseBits)
        {
            // This type comes from ConfigurationService, not ConfigurationService2. It is the only
            // proxy here without a using directive, so it resolves through the enclosing
            // DalsaTix.Core namespace. A ConfigurationService2 payload cannot be passed
            // where this type is expected.
            ConfigurationService.base64Binary result = new ConfigurationService.base64Binary();

            result.Text = License.ToStringArray(License.GetLicenseElement(function, userName, password, licenseBits));
            // A new payload object is created on each call, so callers never receive the same
            // object twice from this method.
            return result;
        }
    }
}
