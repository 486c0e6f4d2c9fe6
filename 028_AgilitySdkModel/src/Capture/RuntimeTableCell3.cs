namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Capture.RuntimeTableCell2"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "RuntimeTableCell3", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeTableCell3 : Agility.Sdk.Model.Capture.RuntimeTableCell2
    {
    }
}
