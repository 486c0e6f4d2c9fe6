namespace Agility.Sdk.Model.Capture.Formatting
{
    using DalsaTix.Core.Model.Capture.Formatting;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// Contains a list of <see cref="Formatter"/> objects.
    /// 
    /// <para>
    /// Agility UI Designer: Resource tree: Formatter -> New Formatter -> Formatter Dropdown.
    /// </para>
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormatterCollection : BaseCollection<Formatter, DalsaTix.Core.Model.Capture.Formatting.Formatter>
    {
    }
}
