namespace Galtarix.DORDALIX.DataModel.WCF._api.Response
{
    public class RESTfulCustomIconResponse
    {
    }

    public class RESTfulGetGlobalShortcutsResponse
    {
    }

    public class RESTfulGetIndexFieldsResponse
    {
    }

    public class RESTfulGetJobHistoryLogsResponse
    {
    }

    public class RESTfulGetJobStatusResponse
    {
    }

    public class RESTfulGetPersonalShortcutsResponse
    {
    }

    public class RESTfulGetScanSettingsResponse
    {
    }

    public class RESTfulGetShortcutResponse
    {
    }

    public class RESTfulGetShortcutVersionResponse
    {
    }

    public class RESTfulLogResponse
    {
    }

    public class RESTfulLookupResponse
    {
    }

    public class RESTfulResponse
    {
    }

    public class RESTfulStartJobResponse
    {
    }

    public class RESTfulUserLoginResponse
    {
    }

    public class RESTfulValidateFieldResponse
    {
    }

    public class RESTfulValidateFormResponse
    {
    }
}
