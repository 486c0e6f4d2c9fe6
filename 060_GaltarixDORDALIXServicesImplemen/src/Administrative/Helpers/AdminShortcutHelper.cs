/*
 * Gives administrative code one shared shortcut helper. The shortcut DAO is taken from the default
 * class factory once, when the static Instance is initialised, and handed to the base helper; the
 * private constructor prevents other instances.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using Galtarix.DORDALIX.DataModel.Helpers;
    using Galtarix.DORDALIX.DataModel.Common.Setup;

    using Galtarix.DORDALIX.DataManager.Coordinator;
    using Galtarix.DORDALIX.DataManager.Interfaces;

    using Galtarix.DORDALIX.DataModel.Common;
    using Galtarix.DORDALIX.DataModel.WCF.Administrative;

    public class AdminShortcutHelper : ShortcutHelper
    {
        public static AdminShortcutHelper Instance = new AdminShortcutHelper();

        private AdminShortcutHelper() :
            base(DAOClassFactory.DefaultClassFactory.GetShortcutDAO())
        {
        }
    }
}
