namespace Agility.Sdk.Model.Jobs
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Jobs.JobFilter2"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "JobFilter3", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobFilter3 : Agility.Sdk.Model.Jobs.JobFilter2
    {
    }
}
