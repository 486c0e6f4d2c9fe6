/*
 * Carries the process map XML, access flags, job and sub-job properties, breakpoints, variables, a
 * job id and debug information between the service contract and the core ProcessViewerData. The
 * core model's IList members appear here as SDK collections. Each nested member is converted by
 * its own ConvertToCoreModel or ConvertFromCoreModel. ConvertToCoreModel copies the map, the
 * flags, the job and sub-job properties, the job id and the debug info. Breakpoints and
 * VariablesUsedInJob are copied only by ConvertFromCoreModel.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Jobs;

using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Processes.Debug;
using DalsaTix.Common;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// SDK version of core model ProcessViewerData.  The core model's IList 
    /// members have been replaced with agility Collections.
    /// </summary>
    [DataContract(Name = "ProcessViewerData2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessViewerData2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessViewerData>
    {
        public ProcessViewerData2()
        {
            // Only JobProperties gets a default instance; every other reference member starts as
            // null.
            this.JobProperties = new JobProperties3();
        }

        #region Public Properties

        /// <summary>
        /// Holds the core model's MapData value under an XML-specific contract name.
        /// </summary>
        [DataMember(Name = "MapDataXml", Order = 1, IsRequired = false)]
        public string MapDataXml { get; set; }

        [DataMember(Name = "HasCustomizeAccess", Order = 2, IsRequired = false)]
        public bool HasCustomizeAccess { get; set; }

        [DataMember(Name = "HasRestartAccess", Order = 3, IsRequired = false)]
        public bool HasRestartAccess { get; set; }

        [DataMember(Name = "JobProperties", Order = 4, IsRequired = false)]
        public JobProperties3 JobProperties { get; set; }

        [DataMember(Name = "SubJobProperties", Order = 5, IsRequired = false)]
        public SubJobProperties2 SubJobProperties { get; set; }

        [DataMember(Name = "Breakpoints", Order = 6, IsRequired = false)]
        public JobBreakpointCollection Breakpoints { get; set; }

        [DataMember(Name = "JobId", Order = 8, IsRequired = false)]
        public string JobId { get; set; }

        [DataMember(Name = "VariablesUsedInJob", Order = 9, IsRequired = false)]
        public Variable2Collection VariablesUsedInJob { get; set; }

        [DataMember(Name = "ProcessDebugInfo", Order = 10, IsRequired = false)]
        public ProcessDebugInfo ProcessDebugInfo { get; set; }

        /// <summary>
        ///   Represents the structure of data added by future versions of the
        ///   contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Public Properties

        #region ICoreModelConvertible<T> Members
        /// <summary>
        /// Null nested members are skipped, which leaves the matching core properties at whatever
        /// the core constructor set.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessViewerData ConvertToCoreModel()
        {
            var viewerData = new DalsaTix.Core.Model.Processes.ProcessViewerData();

            viewerData.MapData = this.MapDataXml;
            viewerData.HasCustomizeAccess = this.HasCustomizeAccess;
            viewerData.HasRestartAccess = this.HasRestartAccess;
            if (this.JobProperties != null)
                viewerData.JobProperties = this.JobProperties.ConvertToCoreModel();
            if (this.SubJobProperties != null)
                viewerData.SubJobProperties = this.SubJobProperties.ConvertToCoreModel();
            // Convert to Job Identity in place of JobId to provide Site Id context information
            viewerData.JobIdentity = new DalsaTix.Core.Model.Jobs.JobIdentity { Id = this.JobId };
            if (this.ProcessDebugInfo != null)
                viewerData.ProcessDebugInfo = this.ProcessDebugInfo.ConvertToCoreModel();

            return viewerData;
        }

        /// <summary>
        /// Each nested member that is present on the core side is converted into a brand-new SDK
        /// instance, never into the existing one.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessViewerData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.MapDataXml = coreModelObject.MapData;
            this.HasCustomizeAccess = coreModelObject.HasCustomizeAccess;
            this.HasRestartAccess = coreModelObject.HasRestartAccess;
            if (coreModelObject.JobProperties != null)
            {
                this.JobProperties = new JobProperties3();
                this.JobProperties.ConvertFromCoreModel(coreModelObject.JobProperties);
            }
            else
            {
                // The default JobProperties3 from the constructor is dropped here, so a core
                // object without job properties gives a null SDK value.
                this.JobProperties = null;
            }
            // From here on, a null core member leaves the current SDK value untouched, so a reused
            // instance keeps its earlier SubJobProperties, Breakpoints, VariablesUsedInJob, JobId
            // or ProcessDebugInfo.
            if (coreModelObject.SubJobProperties != null)
            {
                this.SubJobProperties = new SubJobProperties2();
                this.SubJobProperties.ConvertFromCoreModel(coreModelObject.SubJobProperties);
            }
            if (coreModelObject.Breakpoints != null)
            {
                this.Breakpoints = new JobBreakpointCollection();
                this.Breakpoints.ConvertFromCoreModel(coreModelObject.Breakpoints);
            }
            if (coreModelObject.VariablesUsedInJob != null)
            {
                this.VariablesUsedInJob = new Variable2Collection();
                this.VariablesUsedInJob.ConvertFromCoreModel(coreModelObject.VariablesUsedInJob);
            }
            // Only the Id is read back from the identity; any other JobIdentity data is not
            // carried to the SDK side.
            if (coreModelObject.JobIdentity != null)
                this.JobId = coreModelObject.JobIdentity.Id;

            if (coreModelObject.ProcessDebugInfo != null)
            {
                this.ProcessDebugInfo = new ProcessDebugInfo();
                this.ProcessDebugInfo.ConvertFromCoreModel(coreModelObject.ProcessDebugInfo);
            }
        }

        #endregion
    }
}
