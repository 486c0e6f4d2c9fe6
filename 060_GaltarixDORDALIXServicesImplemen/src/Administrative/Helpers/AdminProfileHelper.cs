/*
 * Shares a profile helper built over the default factory's profile DAO; its constructor is public,
 * so other instances can also be made.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using Galtarix.DORDALIX.DataModel.Helpers;
    using Galtarix.DORDALIX.DataManager.Coordinator;

    public class AdminProfileHelper : ProfileHelper
    {
        public AdminProfileHelper() :
            base(DAOClassFactory.DefaultClassFactory.GetProfileDAO())
        {
        }

        public static AdminProfileHelper Instance = new AdminProfileHelper();
    }
}
