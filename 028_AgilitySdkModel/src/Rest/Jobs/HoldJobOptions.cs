namespace Agility.Sdk.Model.Rest.Jobs
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Class to hold job hold options
    /// </summary>
    public class HoldJobOptions
    {
        /// <summary>
        /// Gets or sets on hold type
        /// </summary>
        [DataMember]
        public short OnHoldType { get; set; }

        /// <summary>
        /// Gets or sets ActivationDateTime
        /// </summary>
        [DataMember]
        public CustomDateTime ActivationDateTime { get; set; }

        /// <summary>
        /// Gets or sets ActivationPeriodWeeks
        /// </summary>
        [DataMember]
        public short ActivationPeriodWeeks { get; set; }

        /// <summary>
        /// Gets or sets ActivationPeriodDays
        /// </summary>
        [DataMember]
        public short ActivationPeriodDays { get; set; }

        /// <summary>
        /// Gets or sets ActivationPeriodHours
        /// </summary>
        [DataMember]
        public short ActivationPeriodHours { get; set; }

        /// <summary>
        /// Gets or sets ReasonForHold
        /// </summary>
        [DataMember]
        public string ReasonForHold { get; set; }

        /// <summary>
        /// Method to onvert Rest JobHoldOption to SDK onhold option 2
        /// </summary>
        /// <returns>returns OnHoldOption2</returns>
        public Agility.Sdk.Model.Jobs.OnHoldOptions2 ConvertToSdk()
        {
            // A null ActivationDateTime is passed on as null instead of being converted; the
            // period fields and OnHoldType are copied unchanged, including zeros.
            return new Agility.Sdk.Model.Jobs.OnHoldOptions2()
            {
                OnHoldType = this.OnHoldType,
                ActivationDateTime = this.ActivationDateTime != null ? this.ActivationDateTime.ConvertToSdk() : null,
                ActivationPeriodWeeks = this.ActivationPeriodWeeks,
                ActivationPeriodDays = this.ActivationPeriodDays,
                ActivationPeriodHours = this.ActivationPeriodHours,
                ReasonForHold = this.ReasonForHold
            };
        }
    }
}
