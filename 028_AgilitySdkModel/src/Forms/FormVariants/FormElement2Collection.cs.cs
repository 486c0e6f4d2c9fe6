using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms.FormVariants
{
    /// <summary>
    /// Form Element 2 Collecion
    /// </summary>
    [CollectionDataContract(Name = "FormElement2Collection", Namespace = Namespaces.SdkNamespace)]
    public class FormElement2Collection : BaseCollection<FormElement2, Server.Core.Model.Forms.FormVariants.FormElement2>
    {

    }

}
