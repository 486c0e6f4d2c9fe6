using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.SourceControl;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.SourceControl
{
    /// <summary>
    /// Specifies the options to be used while performing GetLatest or CheckOut operations on a source control item.
    /// </summary>
    [DataContract(Name = "SourceControlActionOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SourceControlActionOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SourceControl.SourceControlActionOptions>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the working folder where the item has to be copied/checked out to.
        /// </summary>
        [DataMember(Name = "WorkingFolder", Order = 1, IsRequired = false)]
        public string WorkingFolder { get; set; }

        /// <summary>
        /// Gets or sets flag that indicates whether all the items associated to current item should be retrieved.
        /// </summary>
        [DataMember(Name = "GetAssociatedItems", Order = 2, IsRequired = false)]
        public bool GetAssociatedItems { get; set; }

        /// <summary>
        /// Gets or sets (Session specific) the options to be used for performing a checkin operation.
        /// </summary>
        [DataMember(Name = "CheckinOptions", Order = 3, IsRequired = false)]
        public CheckinOptions CheckinOptions{ get; set; }

        /// <summary>
        /// Gets or sets the operation type - a value of GetLatest or CheckOut.
        /// </summary>
        [DataMember(Name = "ActionType", Order = 4, IsRequired = false)]
        public Int16 ActionType { get; set; }
       
        /// <summary>
        /// Gets or sets flag that if the associated items should also be checked out.
        /// </summary>
        [DataMember(Name = "CheckoutAssociatedItems", Order = 5, IsRequired = false)]
        public bool CheckoutAssociatedItems { get; set; }
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps members unknown to this contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// WorkingFolder may be null and is passed through unchanged.
        /// </summary>
        public DalsaTix.Core.Model.SourceControl.SourceControlActionOptions ConvertToCoreModel()
        {
            DalsaTix.Core.Model.SourceControl.SourceControlActionOptions sourceControlActionOptions = new DalsaTix.Core.Model.SourceControl.SourceControlActionOptions();
            sourceControlActionOptions.WorkingFolder = WorkingFolder;
            sourceControlActionOptions.GetAssociatedItems = GetAssociatedItems;            
            // An unchecked cast, so an ActionType with no matching SourceControlActionType member
            // is sent as its raw number.
            sourceControlActionOptions.ActionType = (DalsaTix.Core.Model.Enumerations.SourceControlActionType)ActionType;
          
            // A null CheckinOptions leaves the core model's CheckinOptions unassigned.
            if (CheckinOptions != null)
            {
                sourceControlActionOptions.CheckinOptions = this.CheckinOptions.ConvertToCoreModel();
            }
            sourceControlActionOptions.CheckoutAssociatedItems = CheckoutAssociatedItems;
            
            return sourceControlActionOptions;
        }

        /// <summary>
        /// coreModelObject must not be null. The remaining members are copied as they are.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SourceControl.SourceControlActionOptions coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            WorkingFolder = coreModelObject.WorkingFolder;
            GetAssociatedItems = coreModelObject.GetAssociatedItems;            
            // Narrowing cast to Int16. An enum value outside the Int16 range would wrap.
            ActionType = (Int16)coreModelObject.ActionType;           

            // A null CheckinOptions on the core model keeps whatever CheckinOptions this object
            // already holds. Otherwise a new instance replaces it.
            if (coreModelObject.CheckinOptions != null)
            {
                this.CheckinOptions = new CheckinOptions();
                this.CheckinOptions.ConvertFromCoreModel(coreModelObject.CheckinOptions);
            }
            CheckoutAssociatedItems = coreModelObject.CheckoutAssociatedItems;
        }
        #endregion
    }
}
