namespace Galtarix.DORDALIX.DataModel.WCF.Legacy.Request
{
    public class JavaMfpCustomIconRequest
    {
    }

    public class JavaMfpDocTrackingRequest
    {
    }

    public class JavaMfpGetAdvancedSettingsRequest
    {
    }

    public class JavaMfpGetAllUsersRequest
    {
    }

    public class JavaMfpGetDynamicFieldsAndValidateRequest
    {
    }

    public class JavaMfpGetIndexFieldsRequest
    {
    }

    public class JavaMfpGetJobStatusRequest
    {
    }

    public class JavaMfpGetProfileRequest
    {
    }

    public class JavaMfpGetScanSettingsRequest
    {
    }

    public class JavaMfpLicenseCheckRequest
    {
    }

    public class JavaMfpLogRequest
    {
    }

    public class JavaMfpLookupRequest
    {
    }

    public class JavaMfpPingRequest
    {
    }

    public class JavaMfpRequest
    {
    }

    public class JavaMfpScanActivityPostActionRequest
    {
    }

    public class JavaMfpSendImagesRequest
    {
    }

    public class JavaMfpSendToInboxRequest
    {
    }

    public class JavaMfpStartScanJobRequest
    {
    }

    public class JavaMfpSubmitRequest
    {
    }

    public class JavaMfpUserAuthRequest
    {
    }

    public class JavaMfpUserAuthSSORequest
    {
    }

    public class JavaMfpValidateFormRequest
    {
    }

    public class JavaMfpValidateUserNameRequest
    {
    }
}
