/*
 * Shares a role helper built over the default factory's role DAO; its constructor is public, so
 * other instances can also be made.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using Galtarix.DORDALIX.DataModel.Helpers;
    using Galtarix.DORDALIX.DataManager.Coordinator;

    public class AdminRoleHelper : RoleHelper
    {
        public AdminRoleHelper() :
            base(DAOClassFactory.DefaultClassFactory.GetRoleDAO())
        {
        }

        public static AdminRoleHelper Instance = new AdminRoleHelper();
    }
}
