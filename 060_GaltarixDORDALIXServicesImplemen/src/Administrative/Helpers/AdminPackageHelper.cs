/*
 * Exposes one shared PackageHelper for administrative code, built once from the default factory's
 * package DAO and the ThinClientResources resource manager; the private constructor makes Instance
 * the only entry point.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using Galtarix.DORDALIX.DataManager.Coordinator;
    using Galtarix.DORDALIX.DataModel.Helpers;
    using Galtarix.DORDALIX.Services.Implementation.Resources;

    public class AdminPackageHelper : PackageHelper
    {
        public static AdminPackageHelper Instance = new AdminPackageHelper();

        private AdminPackageHelper()
            : base(DAOClassFactory.DefaultClassFactory.GetPackageDAO(), ThinClientResources.ResourceManager)
        {}
    }
}
