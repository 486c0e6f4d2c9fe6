using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms.FormVariants
{
    /// <summary>
    /// Collection of form elements.
    /// </summary>
    [CollectionDataContract(Name = "FormElementCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormElementCollection : BaseCollection<FormElement, DalsaTix.Core.Model.Forms.FormVariants.FormElement>
    {
    }
}
