namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormTemplateSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FormTemplateSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormTemplateSummaryCollection : BaseCollection<Agility.Sdk.Model.Forms.FormTemplateSummary, DalsaTix.Core.Model.Forms.FormTemplateSummary>
    {
    }
}
