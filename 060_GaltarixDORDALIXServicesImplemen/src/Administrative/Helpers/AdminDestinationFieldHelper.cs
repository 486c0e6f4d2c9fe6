/*
 * Supplies one shared AdminDestinationFieldHelper, built on the ThinClientResources resource
 * manager, so administrative code reuses DestinationFieldHelper without constructing its own.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using System.Resources;

    using Galtarix.DORDALIX.DataModel.Helpers;
    using Galtarix.DORDALIX.Services.Implementation.Resources;

    public class AdminDestinationFieldHelper : DestinationFieldHelper
    {
        public static AdminDestinationFieldHelper Instance = new AdminDestinationFieldHelper(ThinClientResources.ResourceManager);

        internal AdminDestinationFieldHelper(ResourceManager resourceManager)
            : base(resourceManager)
        { }
    }
}
