/*
 * Carries exported processes and their capture project data as a data contract and copies both
 * collections to and from the core model's ExportedProcessData. ConvertToCoreModel fills the
 * collections of a new core object, and ConvertFromCoreModel fills this object's collections from
 * a core object.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Holds Metadata of the process exported
    /// </summary>
    #region DataContract

    [DataContract(Name = "ExportedProcessData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    #endregion  DataContract

    public class ExportedProcessData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ExportedProcessData>
    {
        /// <summary>
        /// Leaves both collections null, so callers must assign them before using either conversion
        /// method.
        /// </summary>
        public ExportedProcessData()
        {

        }

        #region DataMembers

        [DataMember(Name = "ExportedProcessCollection", Order = 1, IsRequired = false)]
        public ExportedProcessCollection ExportedProcessCollection { get; set; }

        [DataMember(Name = "CaptureProjectDataCollection", Order = 2, IsRequired = false)]
        public CaptureProjectDataCollection CaptureProjectDataCollection { get; set; }
        #endregion DataMembers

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
        #endregion IExtensibleDataObject

        #region Conversion Methods

        /// <summary>
        /// Converts the transport object into a Core Model Version
        /// </summary>
        public DalsaTix.Core.Model.Processes.ExportedProcessData ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ExportedProcessData();
            // Neither collection is checked for null here. Each one fills the matching collection
            // that the new core object already holds, rather than assigning a new collection to
            // it.
            ExportedProcessCollection.ConvertCollectionToCoreModel(coreModelObject.ExportedProcessCollection);
            CaptureProjectDataCollection.ConvertCollectionToCoreModel(coreModelObject.CaptureProjectDataCollection);
            return coreModelObject;

        }
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ExportedProcessData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The argument is validated first, and then each collection is filled from its core
            // counterpart. As in ConvertToCoreModel, both collections are used without a null
            // check, so they must already be set.
            ExportedProcessCollection.ConvertFromCoreModel(coreModelObject.ExportedProcessCollection);
            CaptureProjectDataCollection.ConvertFromCoreModel(coreModelObject.CaptureProjectDataCollection);
        }
        #endregion ConversionMethods
    }
}
