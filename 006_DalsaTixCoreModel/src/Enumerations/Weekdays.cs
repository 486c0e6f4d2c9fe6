namespace DalsaTix.Core.Model.Enumerations
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Specifies the day(s) of the week.
    /// </summary>
    [Flags]
    [DataContract]
    public enum Weekdays
    {
        /// <summary>
        ///     None
        /// </summary>
        [EnumMember]
        None = 0,
        /// <summary>
        /// Specifies Sunday.
        /// </summary>
        [EnumMember]
        Sunday = 2,

        /// <summary>
        /// Specifies Monday.
        /// </summary>
        [EnumMember]
        Monday = 4,

        /// <summary>
        /// Specifies Tuesday.
        /// </summary>
        [EnumMember]
        Tuesday = 8,

        /// <summary>
        /// Specifies Wednesday.
        /// </summary>
        [EnumMember]
        Wednesday = 16,

        /// <summary>
        /// Specifies Thursday.
        /// </summary>
        [EnumMember]
        Thursday = 32,

        /// <summary>
        /// Specifies Friday.
        /// </summary>
        [EnumMember]
        Friday = 64,

        /// <summary>
        /// Specifies Saturday.
        /// </summary>
        [EnumMember]
        Saturday = 128,

        /// <summary>
        ///  Specifies all day of the week.
        /// </summary>
        [EnumMember]
        All = 254
    }
}
