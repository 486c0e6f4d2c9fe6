using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using core = DalsaTix.Core.Model.Jobs;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// JobBreakpointIdentity stores the identity of the breakpoints in a job
    /// </summary>
    [DataContract(Name = "JobBreakpointIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobBreakpointIdentity : IExtensibleDataObject, ICoreModelConvertible<core.JobBreakpointIdentity>
    {
        /// <summary>
        /// Job identiy
        /// </summary>
        [DataMember(Name = "JobId", Order = 0, IsRequired = false)]
        public string JobId { get; set; }

        /// <summary>
        /// Process identity
        /// </summary>
        [DataMember(Name = "ProcessId", Order = 1, IsRequired = false)]
        public string ProcessId { get; set; }

        /// <summary>
        /// Node id for breakpoint
        /// </summary>
        [DataMember(Name = "NodeId", Order = 2, IsRequired = false)]
        public short NodeId { get; set; }
        /// <summary>
        /// Keeps unknown members from newer contract versions across deserialize and serialize.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// This method converts the object to server model.
        /// </summary>
        /// <returns>An object of type Server model</returns>
        public core.JobBreakpointIdentity ConvertToCoreModel()
        {
            // This is a plain field copy with no null checks, so null JobId or ProcessId values
            // pass through unchanged.
            return new core.JobBreakpointIdentity
            {
                JobId = JobId,
                NodeId = NodeId,
                ProcessId = ProcessId
            };
        }

        /// <summary>
        /// This method converts the object to sdk model.
        /// </summary>
        /// <param name="coreModelObject">object to be converted</param>
        public void ConvertFromCoreModel(core.JobBreakpointIdentity coreModelObject)
        {
            // The first argument is a descriptive label for the validation message, not the
            // parameter name.
            ArgumentValidator.ValidateForNotNull("core Job Breakpoint Identity", coreModelObject);
            JobId = coreModelObject.JobId;
            NodeId = coreModelObject.NodeId;
            ProcessId = coreModelObject.ProcessId;
        }
    }
}
