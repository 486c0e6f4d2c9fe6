namespace Galtarix.DORDALIX.Services.Implementation.ThinClient
{
    public class ThinClientActivitiesPermissionsHelper
    {
        public static global::DummyNs.D__ThinClientActivitiesPermissionsHelper__Instance Instance { get; set; }
    }
}
