namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormTemplateIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "FormTemplateIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormTemplateIdentityCollection : BaseCollection<Agility.Sdk.Model.Forms.FormTemplateIdentity, DalsaTix.Core.Model.Forms.FormTemplateIdentity>
    {
    }
}
