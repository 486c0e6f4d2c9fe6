using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Defines the business process.
    /// </summary>
    [DataContract]
    public class BusinessProcess : Process
    {
    }
}
