namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.Request
{
    public class AdminSettingCreateRequest
    {
    }

    public class AdminSettingsDeleteRequest
    {
    }

    public class AdminSettingsUpdateRequest
    {
    }
}
