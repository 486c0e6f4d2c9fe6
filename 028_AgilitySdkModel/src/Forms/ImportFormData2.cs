namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Forms.ImportFormData"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "ImportFormData2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportFormData2 : Agility.Sdk.Model.Forms.ImportFormData
    {
    }
}
