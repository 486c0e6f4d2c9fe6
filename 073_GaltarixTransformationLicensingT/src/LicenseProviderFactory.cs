using System;

namespace Galtarix.Transformation.Licensing.TaldeRo
{
    public class LicenseProviderFactory : ILicenseProviderFactory
    {
        /// <summary>
        /// Factory methods for the licenses.
        /// </summary>
        /// <param name="param">The repository connection object.</param>
        /// <returns>A Galtarix license provider object.</returns>
        public ILicenseProvider CreateLicenseProvider(object param)
        {
            // Any object that is not a repository connector, including null, is rejected with an
            // ArgumentNullException naming the parameter.
            var connector = param as Galtarix.TransConf.Repository.Interface.ServiceInterfaces.IRepositoryConnector;
            if (connector == null)
            {
                throw new ArgumentNullException(nameof(param));
            }

            return new LicenseProvider(connector);
        }
    }
}
