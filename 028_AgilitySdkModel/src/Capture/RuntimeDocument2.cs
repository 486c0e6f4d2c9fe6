namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Capture.RuntimeDocument"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "RuntimeDocument2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeDocument2 : Agility.Sdk.Model.Capture.RuntimeDocument
    {
    }
}
