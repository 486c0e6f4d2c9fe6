namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.Response
{
    public class AdminGroupResponse
    {
    }

    public class AdminRoleInfoResponse
    {
    }

    public class AdminSearchUserResponse
    {
    }

    public class AdminUserResponse
    {
    }
}
