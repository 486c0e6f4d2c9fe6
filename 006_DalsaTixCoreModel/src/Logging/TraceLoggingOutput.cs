using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Logging
{
    /// <summary>
    /// Where the server writes trace logging, as kept in the system settings.
    /// </summary>
    [DataContract]
    public class TraceLoggingOutput
    {
    }
}
