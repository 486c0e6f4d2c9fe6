namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the values of Runtime Activity type
    /// </summary>
    [DataContract]
    public enum RuntimeActivityType
    {
        /// <summary>
        /// Activity type as NotAutomatic
        /// </summary>
        [EnumMember]
        NotAutomatic = 0,

        /// <summary>
        /// Activity type as Automatic
        /// </summary>
        [EnumMember]
        Automatic = 1,

        /// <summary>
        /// Activity type as ST Activity
        /// </summary>
        [EnumMember]
        OnlySTNode = 2,

        /// <summary>
        /// Activity type as AutomaticAndST Activity
        /// </summary>
        [EnumMember]
        AutomaticAndSTNode = 3,
        [EnumMember]
        CASE = 4,
    }
}
