namespace Galtarix.DORDALIX.Notification
{
    public class NotificationManager
    {
        public static global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Document.NotificationEmailXml> BuildTransactionReceivedNotification(params object[] a) { return null; }
    }

    public enum NotificationType
    {
        WhenJobSubmitted,
    }
}
