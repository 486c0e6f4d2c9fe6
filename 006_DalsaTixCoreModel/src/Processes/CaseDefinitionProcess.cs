using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Defines the case definition process.
    /// </summary>
    [DataContract]
    public class CaseDefinitionProcess : Process
    {
    }
}
