namespace Galtarix.Common.Destinations.CMIS
{
    public class CmisCloudHelper
    {
        public static global::DummyNs.D__CmisCloudHelper__Instance Instance { get; set; }
    }
}
