namespace DalsaTix.Core.Model.References.WebServices
{
    /// <summary>
    /// This class represents a collection of WebServicesInput.
    /// </summary>
    public class RestfulWebServiceInputCollection : BaseCollection<RestfulWebServiceInput>
    {
    }
}
