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
        BPMMaxApp = 4,
        CaptureSolutionApp = 5,
        ClassicQuickApp = 6,
        QuickApp = QuickWorkflow,
        QuickProcess = QuickRpa,
        CaptureSolution = 12,
        CreateNewJob = 13,
        GenerativeAI = QuickAIAgent,
        IntelligentAutomation = QuickRpa,
        SideDeck = QuickWorkflow,
        Unknown = All,
        [EnumMember]
        CaptureBasedWorkflow = 20,
    }
}
