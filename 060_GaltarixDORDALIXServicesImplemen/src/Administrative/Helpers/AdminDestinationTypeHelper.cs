/*
 * Exposes one shared DestinationTypeHelper for administrative code; the private constructor leaves
 * Instance as the only way to get one.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using Galtarix.DORDALIX.DataModel.Helpers;

    public class AdminDestinationTypeHelper : DestinationTypeHelper
    {
        public static AdminDestinationTypeHelper Instance = new AdminDestinationTypeHelper();

        private AdminDestinationTypeHelper() { }
    }
}
