/*
 * Moves a flat allocation record (an integer id, a name and two 64-bit counts) between the SDK
 * data contract and the core licensing model. ConvertToCoreModel creates a new core object from
 * the four values, and ConvertFromCoreModel writes them back into this instance. There are no
 * nested objects, so both directions are plain member-by-member copies.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model.Licensing;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.License
{
    [DataContract(Name = "StationLicenseAllocation",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StationLicenseAllocation : INotifyPropertyChanged, ICoreModelConvertible<CoreModel.StationLicenseAllocation>, IExtensibleDataObject
    {
        /// <summary>
        /// Orders 1 to 4 fix the wire sequence as LicenseId, Name, Available, Maximum. None is
        /// required, so a missing element deserializes to 0 or null.
        /// </summary>
        [DataMember(Name = "LicenseId", Order = 1, IsRequired = false)]
        public int LicenseId { get; set; }

        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "Available", Order = 3, IsRequired = false)]
        public long Available { get; set; }

        [DataMember(Name = "Maximum", Order = 4, IsRequired = false)]
        public long Maximum { get; set; }

        /// <summary>
        /// DataContractSerializer stores unknown elements here and emits them again on
        /// reserialization. Neither conversion copies it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public StationLicenseAllocation()
        {
        }

        #region Event Handling
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Interface:ICoreModelConvertible
        /// <summary>
        /// Returns a new core object on each call, so later changes to this instance do not reach
        /// an object already returned.
        /// </summary>
        public virtual CoreModel.StationLicenseAllocation ConvertToCoreModel()
        {
            return new CoreModel.StationLicenseAllocation
            {
                LicenseId = this.LicenseId,
                Name = this.Name,
                Available = this.Available,
                Maximum = this.Maximum
            };
        }

        /// <summary>
        /// The argument is validated before any property is written. After that, all four values
        /// are overwritten, so a null core Name becomes a null Name here.
        /// </summary>
        public virtual void ConvertFromCoreModel(CoreModel.StationLicenseAllocation coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            LicenseId = coreModelObject.LicenseId;
            Name = coreModelObject.Name;
            Available = coreModelObject.Available;
            Maximum = coreModelObject.Maximum;
        }
        #endregion Interface:ICoreModelConvertible

        #region INotifyPropertyChanged Event
        /// <summary>
        /// The delegate is read into a local once, so the null check and the invocation see the
        /// same handler list even if another thread unsubscribes in between.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler ev = PropertyChanged;
            if (ev != null)
                ev(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged Event
    }
}
