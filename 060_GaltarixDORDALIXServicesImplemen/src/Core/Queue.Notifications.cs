namespace Galtarix.DORDALIX.Queue.Notifications
{
    public enum NotificationType
    {
        WhenJobSubmitted,
    }

    public class NotificationManager
    {
        public static global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Document.NotificationEmailXml> BuildTransactionReceivedNotification(params object[] a) { return null; }
    }

    public class NotificationWorkItemProcessor
    {
        public static global::DummyNs.D__NotificationWorkItemProcessor__Instance Instance { get; set; }
    }
}
