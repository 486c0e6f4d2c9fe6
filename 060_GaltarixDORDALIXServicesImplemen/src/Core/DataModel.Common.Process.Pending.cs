namespace Galtarix.DORDALIX.DataModel.Common.Process
{
    public class ProcessOptionsXml
    {
        public bool InternalErrorNotificationSent { get; set; }
        public string ToXml(params object[] a) { return null; }
        public static global::Galtarix.DORDALIX.DataModel.Common.Process.ProcessOptionsXml FromXml(params object[] a) { return null; }
    }
}
