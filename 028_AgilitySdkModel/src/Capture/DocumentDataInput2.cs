namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Capture.DocumentDataInput"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "DocumentDataInput2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentDataInput2 : Agility.Sdk.Model.Capture.DocumentDataInput
    {
    }
}
