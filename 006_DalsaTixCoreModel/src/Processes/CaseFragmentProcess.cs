using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Defines the case fragment process.
    /// </summary>
    [DataContract]
    public class CaseFragmentProcess : Process
    {
    }
}
