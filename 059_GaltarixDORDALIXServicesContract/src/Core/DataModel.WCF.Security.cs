namespace Galtarix.DORDALIX.DataModel.WCF.Security
{
    public class AuthenticateRequest
    {
    }

    public class AuthenticateResponse
    {
    }
}
