/*
 * Provider kinds, reported through ILicenseProvider.LicenseProviderType with fixed numeric values.
 */
namespace Galtarix.Transformation.Licensing
{
    public enum LicenseProviderType
    {
        Sal = 0,
        Dev = 1,
        Kc = 2
    }
}
