namespace Galtarix.DORDALIX.Notification
{
    public class NotificationManager
    {
    }

    public class NotificationType
    {
    }
}
