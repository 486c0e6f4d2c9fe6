namespace Galtarix.DORDALIX.DataModel.WCF.Thinclient
{
    public class ContentTransaction
    {
    }

    public class DocumentAttributesRequest
    {
    }

    public class DocumentMergeRequest
    {
    }

    public class LocalAuthenticateResponse
    {
    }

    public class LookupRequest
    {
    }

    public class LookupResponse
    {
    }

    public class PageAnnotateRequest
    {
    }

    public class PageOrderRequest
    {
    }

    public class PageRedactRequest
    {
    }

    public class PageRotateRequest
    {
    }

    public class PageSplitRequest
    {
    }

    public class ThinclientButton
    {
    }

    public class VerifyConnectionResponse
    {
    }

    public class LocalAuthenticateRequest
    {
    }
}
