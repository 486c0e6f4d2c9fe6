using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms.FormVariants
{
    /// <summary>
    /// Collection of form elements.
    /// </summary>
    [CollectionDataContract(Name = "FormElementCollection", Namespace = Namespaces.SdkNamespace)]
    public class FormElementCollection : BaseCollection<FormElement, Server.Core.Model.Forms.FormVariants.FormElement>
    {
    }
}
