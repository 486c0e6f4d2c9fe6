namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings
{
    public class AdminExportSetting
    {
    }

    public class AdminExportSettingFlags
    {
    }

    public class AdminNotification
    {
    }

    public class AdminNotificationInfoResponse
    {
    }

    public class AdminNotificationListResponse
    {
    }

    public class AdminNotificationReasonType
    {
    }

    public class AdminNotificationUpdateRequest
    {
    }

    public class AdminSetting
    {
    }

    public class AdminSettingsResponse
    {
    }
}
