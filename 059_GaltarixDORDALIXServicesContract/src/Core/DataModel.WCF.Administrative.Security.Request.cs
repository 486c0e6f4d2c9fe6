namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.Request
{
    public class AdminGroupRequest
    {
    }

    public class AdminGroupUpdateRequest
    {
    }

    public class AdminRoleUpdateRequest
    {
    }

    public class AdminSearchUserRequest
    {
    }

    public class AdminUserRequest
    {
    }

    public class AdminUserUpdateRequest
    {
    }
}
