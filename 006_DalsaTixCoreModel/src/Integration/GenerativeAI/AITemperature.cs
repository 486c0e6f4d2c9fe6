namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the grouping of AI Temperature
    /// </summary>
    [DataContract]
    public class AITemperature
    {
        /// <summary>
        /// Gets or sets the grouping
        /// </summary>
        [DataMember]
        public Enumerations.AIGrouping Grouping { get; set; }

        /// <summary>
        /// Gets or sets the temperature
        /// </summary>
        [DataMember]
        public double Temperature { get; set; }
    }
}
