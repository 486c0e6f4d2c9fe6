using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// QuickApp types.
    /// </summary>
    [DataContract]
    public enum QuickAppType
    {
        /// <summary>
        /// All type of QuickApps
        /// </summary>
        [EnumMember]
        All = -1,

        /// <summary>
        /// QuickWorkflow type QuickApps
        /// </summary>
        [EnumMember]
        QuickWorkflow = 0,

        /// <summary>
        /// QuickRPA type QuickApps
        /// </summary>
        [EnumMember]
        QuickRpa = 1,

        /// <summary>
        /// QuickCapture type QuickApps
        /// </summary>
        [EnumMember]
        QuickCapture = 2,

        /// <summary>
        /// QuickAIAgent type QuickApps
        /// </summary>
        [EnumMember]
        QuickAIAgent = 3,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        BPMMaxApp = 4,
        [EnumMember]
        CaptureSolutionApp = 5,
        [EnumMember]
        ClassicQuickApp = 6,
        [EnumMember]
        QuickApp = QuickWorkflow,
        [EnumMember]
        QuickProcess = QuickRpa,
        [EnumMember]
        CaptureSolution = 12,
        [EnumMember]
        CreateNewJob = 13,
        [EnumMember]
        GenerativeAI = QuickAIAgent,
        [EnumMember]
        IntelligentAutomation = QuickRpa,
        [EnumMember]
        SideDeck = QuickWorkflow,
        [EnumMember]
        Unknown = All,
        [EnumMember]
        CaptureBasedWorkflow = 20,
    }
}
