namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormSummary2Collection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FormSummary2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormSummary2Collection : BaseCollection<Agility.Sdk.Model.Forms.FormSummary2, DalsaTix.Core.Model.Forms.FormSummary2>
    {
    }
}
