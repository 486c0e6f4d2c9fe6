/*
 * Carries the data for a process import, namely a collection of import entries plus the parent
 * process type stored as a short, and converts it to and from the core model's ImportProcessInfo.
 * The short is cast to and from the core ProcessType enumeration. Both conversion methods are
 * virtual, so a subclass can extend them.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Holds Metadata of the process imported
    /// </summary>
    #region DataContract
    [DataContract(Name = "ImportProcessInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    #endregion  DataContract
    public class ImportProcessInfo : ICoreModelConvertible<DalsaTix.Core.Model.Processes.ImportProcessInfo>, IExtensibleDataObject
    {
        public ImportProcessInfo()
        {
            // Only instances built in code get this collection. After deserialization it is null
            // unless the payload carries it.
            ImportProcessDataCollection = new ImportProcessDataCollection();
        }

        #region Datamember
        [DataMember(Name = "ImportProcessDataCollection", Order = 1, IsRequired = false)]
        public ImportProcessDataCollection ImportProcessDataCollection
        {
            get;
            set;
        }

        [DataMember(Name = "ParentProcessType", Order = 2, IsRequired = false)]
        public short ParentProcessType
        {
            get;
            set;
        }
        #endregion
        
        #region IExtensibleDataObject
        /// <summary>
        /// Placeholder for custom data. SOAP and WCF can transfer additional metadata externally
        /// without breaking changes in the contract.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
        #endregion

        public virtual DalsaTix.Core.Model.Processes.ImportProcessInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ImportProcessInfo();
            if (ImportProcessDataCollection != null)
            {
                // Covers a core constructor that leaves the collection null, so the fill below
                // always has a target.
                if (coreModelObject.ImportProcessDataCollection == null)
                {
                    coreModelObject.ImportProcessDataCollection = new DalsaTix.Core.Model.Processes.ImportProcessDataCollection();
                }
                ImportProcessDataCollection.ConvertCollectionToCoreModel(coreModelObject.ImportProcessDataCollection);
            }
            // A plain cast: any short converts without error, including one that matches no named
            // ProcessType member.
            coreModelObject.ParentProcessType = (DalsaTix.Core.Model.Enumerations.ProcessType)ParentProcessType;
            return coreModelObject;
        }

        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ImportProcessInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A fresh collection replaces any existing one, so earlier entries are discarded. If
            // the core collection is null, this collection stays empty.
            ImportProcessDataCollection = new ImportProcessDataCollection();
            if (coreModelObject.ImportProcessDataCollection != null)
            {
                ImportProcessDataCollection.ConvertFromCoreModel(coreModelObject.ImportProcessDataCollection);
            }
            ParentProcessType = (short)coreModelObject.ParentProcessType;
        }
    }
}
