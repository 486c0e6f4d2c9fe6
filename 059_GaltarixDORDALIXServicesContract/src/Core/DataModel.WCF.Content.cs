namespace Galtarix.DORDALIX.DataModel.WCF.Content
{
    public class GenericResponse
    {
    }

    public class RemotePage
    {
    }

    public class RemotePageRequest
    {
    }
}
