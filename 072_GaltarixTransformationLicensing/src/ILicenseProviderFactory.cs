namespace Galtarix.Transformation.Licensing
{
    /// <summary>
    /// The simplest use of the <see cref="LicenseProvider"/> relies on an already constructed class that implements the <see cref="ILicenseProvider"/>
    /// interface. However, if that instance is not available, the <see cref="LicenseProvider"/> class must know how to construct an instance of this class.
    /// To accomplish this a license provider assembly is expected to expose an interface <see cref="ILicenseProviderFactory"/>, which is responsible
    /// to construct the license provider instance.
    /// </summary>
    public interface ILicenseProviderFactory
    {
        /// <summary>
        /// Creates an instance of a new license provider.
        /// </summary>
        /// <param name="param">An optional argument that can be passed to the create method.</param>
        /// <returns>An initialized license provider instance.</returns>
        ILicenseProvider CreateLicenseProvider(object param);
    }
}
