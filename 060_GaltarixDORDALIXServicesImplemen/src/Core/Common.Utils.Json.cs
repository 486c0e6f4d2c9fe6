namespace Galtarix.Common.Utils.Json
{
    public class JsonSerializerUtil
    {
        public static global::DummyNs.D__JsonSerializerUtil__FromJsonDataContract FromJsonDataContract { get; set; }
        public static global::DummyNs.D__JsonSerializerUtil__FromJsonJavaScriptSerializer FromJsonJavaScriptSerializer(params object[] a) { return null; }
        public static global::DummyNs.D__JsonSerializerUtil__ToJsonDataContract ToJsonDataContract(params object[] a) { return null; }
    }
}
