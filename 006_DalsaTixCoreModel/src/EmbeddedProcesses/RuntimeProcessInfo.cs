using System;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.EmbeddedProcesses
{
     /// <summary>
     /// A data contract record describing one running embedded process, serialized through its
     /// DataMember properties.
     /// </summary>
     [DataContract]
    public class RuntimeProcessInfo
    {
         /// <summary>
         /// Gets or sets the embedded process count.
         /// </summary>
         /// <value>
         /// The embedded process count.
         /// </value>
         [DataMember]
         public short EmbeddedProcessCount { get; set; }

         /// <summary>
         /// Gets or sets the version.
         /// </summary>
         /// <value>
         /// The version.
         /// </value>
         [DataMember]
         public double Version { get; set; }

         /// <summary>
         /// Gets or sets the node id.
         /// </summary>
         /// <value>
         /// The node id.
         /// </value>
         [DataMember]
         public short NodeId { get; set; }

         /// <summary>
         /// Gets or sets the process id.
         /// </summary>
         /// <value>
         /// The process id.
         /// </value>
         [DataMember]
         public string ProcessId { get; set; }

         /// <summary>
         /// Gets or sets the sub job id.
         /// </summary>
         /// <value>
         /// The sub job id.
         /// </value>
         [DataMember]
         public string SubJobId { get; set; }

         /// <summary>
         /// Gets or sets the name of the process.
         /// </summary>
         /// <value>
         /// The name of the process.
         /// </value>
         [DataMember]
         public string ProcessName { get; set; }

          public override string ToString()
          {
             // Version uses the invariant culture, so 1.5 always prints with a dot; there is no
             // comma before EmbeddedProcessCount in the output.
             return string.Format(CultureInfo.InvariantCulture, "ProcessId:{0}, ProcessName:{1}, Version:{2}, NodeId:{3}, SubJobId:{4} EmbeddedProcessCount:{5}", ProcessId, ProcessName, Version, NodeId, SubJobId, EmbeddedProcessCount);
          }
    }
}
