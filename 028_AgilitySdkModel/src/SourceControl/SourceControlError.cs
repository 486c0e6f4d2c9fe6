using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.SourceControl
{
    /// <summary>
    /// SourceControlError indicates the errors captured while Importing or Exporting source control items.
    /// </summary>
    [DataContract(Name = "SourceControlError", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SourceControlError : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SourceControl.SourceControlError>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the name of the item which cause the error.
        /// </summary>
        [DataMember(Name = "ItemName", Order = 0, IsRequired = false)]
        public string ItemName { get; set; }

        /// <summary>
        /// Gets or sets the Type of the SourceControlItem.
        /// </summary>
        [DataMember(Name = "Type", Order = 1, IsRequired = false)]
        public Int16 Type { get; set; }

        /// <summary>
        /// Gets or sets the error message indicating the reason for failure.
        /// </summary>
        [DataMember(Name = "Error", Order = 2, IsRequired = false)]
        public string Error { get; set; }
        #endregion

        #region IExtensibleDataObject Members
        /// <summary>
        /// Keeps members unknown to this contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Type is cast unchecked to SourceControlItemType, so a number with no matching member is
        /// passed on unchanged.
        /// </summary>
        public DalsaTix.Core.Model.SourceControl.SourceControlError ConvertToCoreModel()
        {
            DalsaTix.Core.Model.SourceControl.SourceControlError sourceControlError = new DalsaTix.Core.Model.SourceControl.SourceControlError()
            {
                ItemName = this.ItemName,
                Type = (SourceControlItemType)this.Type,
                Error = this.Error
            };

            return sourceControlError;
        }

        /// <summary>
        /// coreModelObject must not be null.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SourceControl.SourceControlError coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            ItemName = coreModelObject.ItemName;
            // Narrowing cast to Int16. An enum value outside the Int16 range would wrap.
            Type = (Int16)coreModelObject.Type;
            Error = coreModelObject.Error;

        }
        #endregion
    }

    /// <summary>
    /// SourceControlErrorCollection is a collection of SourceControlError objects.
    /// </summary>
    [CollectionDataContract(Name = "SourceControlErrorCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SourceControlErrorCollection : BaseCollection<SourceControlError, DalsaTix.Core.Model.SourceControl.SourceControlError>
    {

    }
}
