namespace Agility.Sdk.Model.Rest.Jobs
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Class for holding job count values
    /// </summary>
    public class JobCount
    {
        /// <summary>
        /// Gets or sets Count
        /// </summary>
        [DataMember]
        public int Count { get; set; }
    }
}
