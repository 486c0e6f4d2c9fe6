using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Selects which jobs of a process feed the performance statistics. It holds a version range,
    /// an optional cap on the latest jobs, an optional date window and an optional node list.
    /// </summary>
    [DataContract(Name = "ProcessPerformanceStatsFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessPerformanceStatsFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessPerformanceStatsFilter>
    {
        /// <summary>
        ///  the process that needs to be filtered
        /// </summary> 
        [DataMember(Name = "Process", Order = 1, IsRequired = false)]
        public ProcessIdentity Process
        {
            get;
            set;
        }

        /// <summary>
        /// minimum process version to be included in the search
        /// </summary> 
        [DataMember(Name = "MinVersion", Order = 2, IsRequired = false)]
        public double MinVersion
        {
            // MinVersion and MaxVersion are copied unchanged. Nothing here checks their order, so
            // a range of 2.0 to 1.0 passes through.
            get;
            set;
        }

        /// <summary>
        /// maximum process version to be included in the search
        /// </summary> 
        [DataMember(Name = "MaxVersion", Order = 3, IsRequired = false)]
        public double MaxVersion
        {
            get;
            set;
        }

        /// <summary>
        /// flag to only take into account a certain amount of the last started processes
        /// </summary> 
        [DataMember(Name = "UseCurrentVersion", Order = 4, IsRequired = false)]
        public bool UseCurrentVersion
        {
            get;
            set;
        }

        /// <summary>
        /// flag to restrict the search to a specific amount of jobs
        /// </summary> 
        [DataMember(Name = "UseLastNumberOfJobs", Order = 5, IsRequired = false)]
        public bool UseLastNumberOfJobs
        {
            get;
            set;
        }

        /// <summary>
        /// restrict the search to this amount of jobs
        /// </summary> 
        [DataMember(Name = "LastNumberOfJobs", Order = 6, IsRequired = false)]
        public int LastNumberOfJobs
        {
            // LastNumberOfJobs is sent whatever UseLastNumberOfJobs holds. This class never ties
            // the two together, so 0 or a negative count is passed on as well.
            get;
            set;
        }

        /// <summary>
        /// Show the results of the jobs from a specific time/date
        /// </summary> 
        [DataMember(Name = "FromDate", Order = 7, IsRequired = false)]
        public DateTime? FromDate
        {
            // A null FromDate or ToDate passes through as null in both directions. DateTime Kind
            // is not adjusted here.
            get;
            set;
        }

        /// <summary>
        /// Show the results of the jobs to a specific time/date
        /// </summary> 
        [DataMember(Name = "ToDate", Order = 8, IsRequired = false)]
        public DateTime? ToDate
        {
            get;
            set;
        }

        /// <summary>
        /// a list of node ids to restrict the search to only those nodes
        /// </summary> 
        [DataMember(Name = "Nodes", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.NodeIdentityCollection Nodes
        {
            get;
            set;
        }

        #region IExtensibleDataObject Members
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// converts this data contract object to the corresponding core model object
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessPerformanceStatsFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessPerformanceStatsFilter();
            // A null Process is skipped here. ConvertFromCoreModel creates one when it is missing,
            // so after that call Process is never null.
            if (this.Process != null)
            {
                coreModelObject.Process = this.Process.ConvertToCoreModel();
            }
            coreModelObject.MinVersion = this.MinVersion;
            coreModelObject.MaxVersion = this.MaxVersion;
            coreModelObject.UseCurrentVersion = this.UseCurrentVersion;
            coreModelObject.UseLastNumberOfJobs = this.UseLastNumberOfJobs;
            coreModelObject.LastNumberOfJobs = this.LastNumberOfJobs;
            coreModelObject.FromDate = this.FromDate;
            coreModelObject.ToDate = this.ToDate;
            if(this.Nodes != null)
            {
                // The core collection is created first, because ConvertCollectionToCoreModel fills
                // the collection it is given.
                coreModelObject.Nodes = new DalsaTix.Core.Model.Nodes.NodeIdentityCollection();
                this.Nodes.ConvertCollectionToCoreModel(coreModelObject.Nodes);
            }
            return coreModelObject;
        }

        /// <summary>
        /// converts data from the core model object to this data contract object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessPerformanceStatsFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // An existing Process is reused and overwritten. The core Process is passed on even
            // when null, and ProcessIdentity.ConvertFromCoreModel decides what happens then.
            if (this.Process == null)
            {
                this.Process = new ProcessIdentity();
            }
            this.Process.ConvertFromCoreModel(coreModelObject.Process);
            this.MinVersion = coreModelObject.MinVersion;
            this.MaxVersion = coreModelObject.MaxVersion;
            this.UseCurrentVersion = coreModelObject.UseCurrentVersion;
            this.UseLastNumberOfJobs = coreModelObject.UseLastNumberOfJobs;
            this.LastNumberOfJobs = coreModelObject.LastNumberOfJobs;
            this.FromDate = coreModelObject.FromDate;
            this.ToDate = coreModelObject.ToDate;
            // A null core Nodes keeps any node list already on this object. A non-null one
            // replaces it with a new collection.
            if(coreModelObject.Nodes != null)
            {
                this.Nodes = new Sdk.Model.Nodes.NodeIdentityCollection();
                this.Nodes.ConvertFromCoreModel(coreModelObject.Nodes);
            }
        }
    }
}
