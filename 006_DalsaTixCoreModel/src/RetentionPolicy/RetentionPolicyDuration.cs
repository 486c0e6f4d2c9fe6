using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.RetentionPolicy
{
    /// <summary>
    ///     RetentionPolicy
    /// </summary>
    [DataContract]
    public class RetentionPolicyDuration
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RetentionPolicyDuration()
        {
            // Defaults to one year with zero months, days, hours and minutes, so a blank duration
            // still means one year.
            Years = 1;
        }

        /// <summary>
        /// Years
        /// </summary>
        [DataMember]
        public int Years { get; set; }

        /// <summary>
        /// Months
        /// </summary>
        [DataMember]
        public int Months { get; set; }

        /// <summary>
        /// Days
        /// </summary>
        [DataMember]
        public int Days { get; set; }

        /// <summary>
        /// Hours
        /// </summary>
        [DataMember]
        public int Hours { get; set; }
        /// <summary>
        /// Minutes
        /// </summary>
        [DataMember]
        public int Minutes { get; set; }

        /// <summary>
        /// Format as a string
        /// </summary>
        public string FormatAsString
        {
            get
            {
                // Shows only years, months and days; hours and minutes are left out of the text.
                return Agility.Common.Strings.GetString("CompareArtefactRetainForFormat", new object[]{Years, Months, Days});
            }
        }
    }
}
