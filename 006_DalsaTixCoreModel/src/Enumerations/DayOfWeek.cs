using System.ComponentModel;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration for days of the week.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DayOfWeek
    {
        /// <summary>
        /// This shows that the week is non existent
        /// </summary>
        [Description("None")]
        [System.Runtime.Serialization.EnumMember]
        None = 0,

        /// <summary>
        /// This shows that the week is Sunday
        /// </summary>
        [Description("Sunday")]
        [System.Runtime.Serialization.EnumMember]
        Sunday = 1,

        /// <summary>
        /// This shows that the week is Monday
        /// </summary>
        [Description("Monday")]
        [System.Runtime.Serialization.EnumMember]
        Monday = 2,

        /// <summary>
        /// This shows that the week is Tuesday
        /// </summary>
        [Description("Tuesday")]
        [System.Runtime.Serialization.EnumMember]
        Tuesday = 3,

        /// <summary>
        /// This shows that the week is Wednesday
        /// </summary>
        [Description("Wednesday")]
        [System.Runtime.Serialization.EnumMember]
        Wednesday = 4,

        /// <summary>
        /// This shows that the week is Thursday
        /// </summary>
        [Description("Thursday")]
        [System.Runtime.Serialization.EnumMember]
        Thursday = 5,

        /// <summary>
        /// This shows that the week is Friday
        /// </summary>
        [Description("Friday")]
        [System.Runtime.Serialization.EnumMember]
        Friday = 6,

        /// <summary>
        /// This shows that the week is Saturday
        /// </summary>
        [Description("Saturday")]
        [System.Runtime.Serialization.EnumMember]
        Saturday = 7,
    }
}
