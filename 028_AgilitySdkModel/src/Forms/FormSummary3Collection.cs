namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The form summaries the second form listing operations return.
    /// </summary>
    [CollectionDataContract(Name = "FormSummary3Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormSummary3Collection : FormSummary2Collection
    {
    }

    /// <summary>
    /// The form summaries the third form listing operation returns.
    /// </summary>
    [CollectionDataContract(Name = "FormSummary4Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormSummary4Collection : FormSummary2Collection
    {
    }
}
