using System.Runtime.Serialization;

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// Class TimeOfDay
    /// </summary>
    [DataContract]
    public class TimeOfDay
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeOfDay"/> class.
        /// </summary>
        public TimeOfDay()
        {
            // A new instance means midnight, 00:00:00.
            Hour = 0;
            Minute = 0;
            Second = 0;
        }

        /// <summary>
        /// Gets or sets the hour.
        /// </summary>
        /// <value>The hour.</value>
        [DataMember]
        public int Hour { get; set; }

        /// <summary>
        /// Gets or sets the minute.
        /// </summary>
        /// <value>The minute.</value>
        [DataMember]
        public int Minute { get; set; }

        /// <summary>
        /// Gets or sets the second.
        /// </summary>
        /// <value>The second.</value>
        [DataMember]
        public int Second { get; set; }
    }
}
