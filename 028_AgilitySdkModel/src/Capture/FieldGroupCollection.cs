namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.FieldGroupCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FieldGroupCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldGroupCollection : BaseCollection<Agility.Sdk.Model.Capture.FieldGroup, DalsaTix.Core.Model.Capture.FieldGroup>
    {
    }
}
