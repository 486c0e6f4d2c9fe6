namespace Agility.Sdk.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Forms.FormImportOptions"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "FormImportOptions2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormImportOptions2 : Agility.Sdk.Model.Forms.FormImportOptions
    {
    }
}
