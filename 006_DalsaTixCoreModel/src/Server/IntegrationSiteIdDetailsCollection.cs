namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model;

    /// <summary>
    /// Typed collection of site id details
    /// This class is base class for both iAccess site database id and Web access site database id
    /// </summary>
    [CollectionDataContract]
    public class IntegrationSiteIdDetailsCollection : BaseCollection<IntegrationSiteIdDetails>
    {
    }
}
