namespace Galtarix.DORDALIX.Services.Implementation.ThinClient
{
    public class ThinClientActivitiesPermissionsHelper
    {
    }
}
