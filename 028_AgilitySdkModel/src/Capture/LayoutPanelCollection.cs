namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.LayoutPanelCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "LayoutPanelCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutPanelCollection : BaseCollection<Agility.Sdk.Model.Capture.LayoutPanel, DalsaTix.Core.Model.Capture.LayoutPanel>
    {
    }
}
