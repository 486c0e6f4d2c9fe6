/*
 * Insight kinds with fixed numbers; GenerativeAI is 1 and AIRag is 2 here, unlike AISearchType's 0
 * and 1.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;
    [DataContract]
    public enum CopilotInsightsType
    {
        [EnumMember]
        None = -1,
        [EnumMember]
        Dashboard = 0,
        [EnumMember]
        GenerativeAI = 1,
        [EnumMember]
        AIRag = 2,
        [EnumMember]
        Chat = 5,
    }
}
