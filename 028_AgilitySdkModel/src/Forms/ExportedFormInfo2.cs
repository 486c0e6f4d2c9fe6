namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Forms.ExportedFormInfo"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "ExportedFormInfo2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportedFormInfo2 : Agility.Sdk.Model.Forms.ExportedFormInfo
    {
    }
}
