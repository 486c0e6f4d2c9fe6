namespace Galtarix.DORDALIX.DataModel.WCF._api.Request
{
    public class RESTfulEndJobRequest
    {
    }

    public class RESTfulLogRequest
    {
    }

    public class RESTfulLookupRequest
    {
    }

    public class RESTfulRegisterRequest
    {
    }

    public class RESTfulSendImagesByPartRequest
    {
    }

    public class RESTfulSendImagesRequest
    {
    }

    public class RESTfulStartJobRequest
    {
    }

    public class RESTfulUpdateDeviceInfoRequest
    {
    }

    public class RESTfulUserLoginRequest
    {
    }

    public class RESTfulValidateFieldRequest
    {
    }

    public class RESTfulValidateFormRequest
    {
    }
}
