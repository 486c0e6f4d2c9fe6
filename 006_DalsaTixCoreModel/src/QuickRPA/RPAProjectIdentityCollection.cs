#region Using

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.QuickRPA
{
    /// <summary>
    /// Collection of RPAProjectIdentity
    /// </summary>
    [CollectionDataContract]
    public class RPAProjectIdentityCollection : BaseCollection<RPAProjectIdentity>
    {

    }
}
