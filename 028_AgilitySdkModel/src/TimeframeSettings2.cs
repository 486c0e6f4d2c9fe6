namespace Agility.Sdk.Model
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Server.TimeframeSettings"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "TimeframeSettings2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TimeframeSettings2 : Agility.Sdk.Model.Server.TimeframeSettings
    {
    }
}
