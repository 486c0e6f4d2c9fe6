namespace Agility.Sdk.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.FormActionSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FormActionSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormActionSummaryCollection : BaseCollection<Agility.Sdk.Model.Forms.Events.FormActionSummary, DalsaTix.Core.Model.Forms.Events.FormActionSummary>
    {
    }
}
