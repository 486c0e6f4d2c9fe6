/*
 * Holds one shared DestinationHelper for administrative use, built once from the default factory's
 * destination DAO and the ThinClientResources resource manager; the private constructor makes
 * Instance the only entry point.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using Galtarix.DORDALIX.DataManager.Coordinator;
    using Galtarix.DORDALIX.DataModel.Helpers;
    using Galtarix.DORDALIX.Services.Implementation.Resources;

    public class AdminDestinationHelper : DestinationHelper
    {
        public static AdminDestinationHelper Instance = new AdminDestinationHelper();

        private AdminDestinationHelper()
            : base(DAOClassFactory.DefaultClassFactory.GetDestinationDAO(), ThinClientResources.ResourceManager)
        {}
    }
}
