namespace Agility.Sdk.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Forms.Events.FormImportOptions2"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "FormImportOptions3", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormImportOptions3 : Agility.Sdk.Model.Forms.Events.FormImportOptions2
    {
    }
}
