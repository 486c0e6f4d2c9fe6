/*
 * Gives administrative code one shared group helper: the static Instance is built at type
 * initialisation through the base helper's parameterless constructor, and the private constructor
 * prevents further instances.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using Galtarix.DORDALIX.DataModel.Helpers;
    using Galtarix.DORDALIX.DataModel.Common.Setup;

    using Galtarix.DORDALIX.DataManager.Coordinator;
    using Galtarix.DORDALIX.DataManager.Interfaces;

    using Galtarix.DORDALIX.DataModel.Common;
    using Galtarix.DORDALIX.DataModel.WCF.Administrative;

    public class AdminGroupHelper : GroupHelper
    {
        public static AdminGroupHelper Instance = new AdminGroupHelper();

        private AdminGroupHelper()
            : base()
        {
        }
    }
}
