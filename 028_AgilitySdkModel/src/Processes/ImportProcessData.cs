using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Summary of an import: the parent process, whether categories or resources are present, and
    /// the child processes it carried.
    /// </summary>
    [DataContract(Name = "ImportProcessData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportProcessData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ImportProcessData>
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ImportProcessData()
        {
            // Both conversions use ParentProcess and Processes without null checks, which is why
            // they are created here. DataContractSerializer does not run this constructor, so a
            // deserialized instance lacking either member has it null.
            this.ParentProcess = new ProcessIdentity();
            this.HasCategories = false;
            this.HasResources = false;
            this.Processes = new ProcessIdentityCollection();
        }

        /// <summary>
        /// The parent process which contains the child resources 
        /// </summary> 
        [DataMember(Name = "ParentProcess", Order = 1, IsRequired = false)]
        public ProcessIdentity ParentProcess
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates if the process has categories
        /// </summary> 
        [DataMember(Name = "HasCategories", Order = 2, IsRequired = false)]
        public bool HasCategories
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates if the process has resources
        /// </summary> 
        [DataMember(Name = "HasResources", Order = 3, IsRequired = false)]
        public bool HasResources
        {
            get;
            set;
        }

        /// <summary>
        /// Import exports contain multiple processes. In this case the Processes property will return all the child processes included in the export.
        /// </summary> 
        [DataMember(Name = "Processes", Order = 4, IsRequired = false)]
        public ProcessIdentityCollection Processes
        {
            get;
            set;
        }

        #region IExtensibleDataObject Members


        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion


        /// <summary>
        /// converts this data contract object to the corresponding core model object
        /// </summary>
        public DalsaTix.Core.Model.Processes.ImportProcessData ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ImportProcessData();
            coreModelObject.ParentProcess = this.ParentProcess.ConvertToCoreModel();
            coreModelObject.HasCategories = this.HasCategories;
            coreModelObject.HasResources = this.HasResources;
            // Both casts assume the collections are List<ProcessIdentity>; any other type throws
            // InvalidCastException. Items are appended, so entries already in the core Processes
            // are kept.
            foreach (DalsaTix.Core.Model.Processes.ProcessIdentity processIdentity in (List<DalsaTix.Core.Model.Processes.ProcessIdentity>)this.Processes.ConvertToCoreModel() )
            {
                ((List<DalsaTix.Core.Model.Processes.ProcessIdentity>)coreModelObject.Processes).Add(processIdentity);
            }
            return coreModelObject;
        }

        /// <summary>
        /// converts data from the core model object to this data contract object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ImportProcessData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ParentProcess.ConvertFromCoreModel(coreModelObject.ParentProcess);
            this.HasCategories = coreModelObject.HasCategories;
            this.HasResources = coreModelObject.HasResources;
            // A null or empty core list leaves Processes as it was. Only a non-empty one is
            // converted into the existing collection.
            if (coreModelObject.Processes != null && ((List<DalsaTix.Core.Model.Processes.ProcessIdentity>)coreModelObject.Processes).Count > 0)
            {
                this.Processes.ConvertFromCoreModel(coreModelObject.Processes);
            }
        }
    }
}
