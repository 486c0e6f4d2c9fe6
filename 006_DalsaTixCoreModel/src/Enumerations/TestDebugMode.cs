using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The first summary sits between the EnumMember attribute and Normal, so it is not attached as
    /// documentation to that member. Normal is 0 and is the default.
    /// </summary>
    [DataContract]
    public enum TestDebugMode
    {
        [EnumMember]
        /// <summary>
        /// Run test case in normal mode
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Run test case in debug mode and unlock debug session
        /// </summary>
        [EnumMember]
        DebugUnlocked = 1,
        /// <summary>
        /// Run test case in debugg mode and lock debug session. 
        /// </summary>
        [EnumMember]
        DebugLocked = 2,
        /// <summary>
        /// Edit test in test edit mode, 'test edit' mode is used when running in 'Test Edit' mode in Process steps in Process Editor in AgilityBuild.
        /// </summary>
        [EnumMember]
        TestEdit = 3,
        /// <summary>
        /// Run test case in test run mode in which test will be executed  
        /// from begining, and to execute test rest call, rest task configuration in last iteration 
        /// it will be used to at run time.
        /// </summary>
        [EnumMember]
        TestRun = 4,
        [EnumMember]
        NotSet = Normal,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        NONE = Normal,
        [EnumMember]
        None = Normal,
        [EnumMember]
        Playback = 8,
        [EnumMember]
        Recording = 9,
        [EnumMember]
        Debug = 10,
        [EnumMember]
        Process_Instance = 11,
        [EnumMember]
        Test = 12,
        [EnumMember]
        TestAndDebug = 13,
        [EnumMember]
        TestEnabled = 14,
        [EnumMember]
        Test_Framework = 15,
        [EnumMember]
        CreateCaseTest = 16,
        [EnumMember]
        none = NONE,
        [EnumMember]
        Intermittent = 17,
    }
}
