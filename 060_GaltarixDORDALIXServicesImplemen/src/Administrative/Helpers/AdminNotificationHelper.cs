/*
 * Provides one shared notification helper whose base receives the notification DAO from the
 * default class factory; the DAO is fetched once, when Instance is created.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using Galtarix.DORDALIX.DataManager.Coordinator;
    using Galtarix.DORDALIX.DataModel.Helpers;

    public class AdminNotificationHelper : NotificationHelper
    {
        public static AdminNotificationHelper Instance = new AdminNotificationHelper();

        private AdminNotificationHelper()
            : base(DAOClassFactory.DefaultClassFactory.GetNotificationDAO())
        {
        }
    }
}
