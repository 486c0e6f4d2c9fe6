using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    [CollectionDataContract]
    public class ViewIdentityCollection : BaseCollection<ViewIdentity>
    {
    }
}
