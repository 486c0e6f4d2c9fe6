namespace Agility.Sdk.Model.Rest.Jobs
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the details of a JobEvent.
    /// </summary>
    [DataContract(Name = "JobEvent")]
    public class JobEvent
    {
        /// <summary>
        /// Gets or sets the name of the event raised.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the source of the event raised.
        /// </summary>
        [DataMember]
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the date and time that the event was raised.
        /// </summary>
        [DataMember]
        public DateTime RaisedDateTime { get; set; }

        /// <summary>
        /// Converts the SDK job event to the job event REST SDK
        /// </summary>
        /// <param name="sdkJobEvent">SDK job event to convert from</param>
        public void ConvertToRestSdk(Agility.Sdk.Model.Jobs.JobEvent sdkJobEvent)
        {
            // A null event leaves Name and Source null and RaisedDateTime at DateTime.MinValue.
            if (sdkJobEvent != null)
            {
                this.Name = sdkJobEvent.Name;
                this.Source = sdkJobEvent.Source;
                this.RaisedDateTime = sdkJobEvent.RaisedDateTime;
            }
        }
    }
}
