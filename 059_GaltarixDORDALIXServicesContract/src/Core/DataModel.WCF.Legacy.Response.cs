namespace Galtarix.DORDALIX.DataModel.WCF.Legacy.Response
{
    public class JavaMfpCustomIconResponse
    {
    }

    public class JavaMfpGetAdvancedSettingsResponse
    {
    }

    public class JavaMfpGetAllUsersResponse
    {
    }

    public class JavaMfpGetDynamicFieldsAndValidateResponse
    {
    }

    public class JavaMfpGetIndexFieldsResponse
    {
    }

    public class JavaMfpGetJobStatusResponse
    {
    }

    public class JavaMfpGetProfileResponse
    {
    }

    public class JavaMfpGetScanSettingsResponse
    {
    }

    public class JavaMfpLogResponse
    {
    }

    public class JavaMfpLookupResponse
    {
    }

    public class JavaMfpResponse
    {
    }

    public class JavaMfpStartScanJobResponse
    {
    }

    public class JavaMfpUserAuthResponse
    {
    }

    public class JavaMfpValidateFormResponse
    {
    }

    public class JavaMfpValidateUserNameResponse
    {
    }
}
