using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Defines the various statuses used by Process Tests
    /// </summary>
    [DataContract]
    public enum ProcessTestResultStatus
    {
        /// <summary>
        /// The test remains in this state until such time that it is submitted to the server side test service
        /// to be run
        /// </summary>
        [EnumMember]
        NotStarted = 0,

        /// <summary>
        /// Tr states that the test is still waiting to be run on the server side. This occurs when a test has
        /// been submitted and the server side test service is busy and has not had the opportunity to run the test
        /// just yet
        /// </summary>
        [EnumMember]
        Pending = 1,

        /// <summary>
        /// This state results from a test having been run on the server side without throwing any errors
        /// </summary>
        [EnumMember]
        Passed = 2,

        /// <summary>
        /// This state results from a test having been run on the server sife but throwing errors
        /// </summary>
        [EnumMember]
        Failed = 3,

        /// <summary>
        /// Once a test has already been submitted to the server side test service, the user could cancel the test
        /// and this state is set. 
        /// </summary>
        [EnumMember]
        Cancelled = 4,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        InProgress = 5,
        [EnumMember]
        Error = 6,
        [EnumMember]
        Ready = 7,
    }
}
