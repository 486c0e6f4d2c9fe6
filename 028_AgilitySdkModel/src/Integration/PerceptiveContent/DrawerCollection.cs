namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Integration;

    /// <summary>
    /// The s d k drawer collection
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "DrawerCollection")]
    public class DrawerCollection : BaseCollection<Drawer, DalsaTix.Core.Model.Integration.PerceptiveContent.Drawer>
    {
    }
}
