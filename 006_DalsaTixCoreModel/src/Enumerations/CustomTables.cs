using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumerates the tables where custom data can be stored 
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification = "Predefined Names or values")]
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "Predefined Names or values")]
    public enum CustomTables
    {
        /// <summary>
        /// Table for job data 1
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "JOB", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DATA", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Predefined Names or values")]
        [Description("JBDATA1")]
        JOB_DATA_1 = 5,

        /// <summary>
        /// Table for job data 2
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "JOB", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DATA", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Predefined Names or values")]
        [Description("JBDATA2")]
        JOB_DATA_2 = 6,

        /// <summary>
        /// Table for resource data
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "RESOURCE", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DATA", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Predefined Names or values")]
        [Description("RESDATA1")]
        RESOURCE_DATA = 7
    }
}
