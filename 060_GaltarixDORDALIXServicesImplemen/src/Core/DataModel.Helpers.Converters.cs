namespace Galtarix.DORDALIX.DataModel.Helpers.Converters
{
    public class DeviceConverter
    {
        public static global::Galtarix.DORDALIX.DataModel.Common.Setup.ClientDevice Convert(params object[] a) { return null; }
    }
}
