using System.Runtime.Serialization;
using DalsaTix.Core.Model.SourceControl;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.SourceControl
{
    /// <summary>
    /// Specifies the options used for performing a checkin operation on a source control item.
    /// </summary>
    [DataContract(Name = "CheckinOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CheckinOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SourceControl.CheckinOptions>
    {
        #region Properties
        /// <summary>
        /// Gets or sets flag to indicate whether item versions should be checked in but kept checked out.
        /// </summary>
        [DataMember(Name = "KeepCheckedOut", Order = 1, IsRequired = false)]
        public bool KeepCheckedOut { get; set; }

        /// <summary>
        /// Gets or sets flag to indicate if the associated items of the current item should also be checked in.
        /// </summary>
        [DataMember(Name = "CheckInAssociatedItems", Order = 2, IsRequired = false)]
        public bool CheckInAssociatedItems { get; set; }
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps members unknown to this contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Both flags default to false when a caller leaves them unset.
        /// </summary>
        public DalsaTix.Core.Model.SourceControl.CheckinOptions ConvertToCoreModel()
        {
            DalsaTix.Core.Model.SourceControl.CheckinOptions checkinOptions = new DalsaTix.Core.Model.SourceControl.CheckinOptions();
            checkinOptions.KeepCheckedOut = KeepCheckedOut;
            checkinOptions.CheckInAssociatedItems = CheckInAssociatedItems;

            return checkinOptions;
        }

        /// <summary>
        /// coreModelObject must not be null. Both flags are copied as they are.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SourceControl.CheckinOptions coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            KeepCheckedOut = coreModelObject.KeepCheckedOut;
            CheckInAssociatedItems = coreModelObject.CheckInAssociatedItems;
        }
        #endregion
    }   
}
