/*
 * Declares LicenseRequest and LicenseResults, two classes with no members of their own.
 */
namespace Galtarix.MobileTransformation.Licensing
{
    public class LicenseRequest
    {
    }

    public class LicenseResults
    {
    }
}
