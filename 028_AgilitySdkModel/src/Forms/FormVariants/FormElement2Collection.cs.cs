using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms.FormVariants
{
    /// <summary>
    /// Form Element 2 Collecion
    /// </summary>
    [CollectionDataContract(Name = "FormElement2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormElement2Collection : BaseCollection<FormElement2, DalsaTix.Core.Model.Forms.FormVariants.FormElement2>
    {

    }

}
