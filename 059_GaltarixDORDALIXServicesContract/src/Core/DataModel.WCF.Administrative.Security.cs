namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.Security
{
    public class AdminDestinationConfigRequest
    {
    }

    public class AdminDestinationConfigResponse
    {
    }

    public class AdminDestinationCreateRequest
    {
    }

    public class AdminDestinationInfoResponse
    {
    }

    public class AdminDestinationType
    {
    }

    public class AdminDestinationUpdateRequest
    {
    }

    public class AdminGroup
    {
    }

    public class AdminRole
    {
    }

    public class AdminUser
    {
    }
}
