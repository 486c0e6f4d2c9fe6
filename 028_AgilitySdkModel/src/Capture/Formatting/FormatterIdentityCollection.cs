namespace Agility.Sdk.Model.Capture.Formatting
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// Represents a list of <see cref="FormatterIdentity"/> objects.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormatterIdentityCollection : BaseCollection<Sdk.Model.Capture.Formatting.FormatterIdentity, DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity>
    {
    }
    
}
