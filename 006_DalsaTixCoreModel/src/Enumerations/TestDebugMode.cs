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
        NONE = Normal,
        None = Normal,
        Playback = 8,
        Recording = 9,
        Debug = 10,
        Process_Instance = 11,
        Test = 12,
        TestAndDebug = 13,
        TestEnabled = 14,
        Test_Framework = 15,
        [EnumMember]
        CreateCaseTest = 16,
        none = NONE,
        Intermittent = 17,
    }
}
