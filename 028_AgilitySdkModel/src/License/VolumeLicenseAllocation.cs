/*
 * Moves a flat volume allocation record (an id, a name, two 64-bit counts and a 16-bit
 * PeriodicVolumeTime) between the SDK data contract and the core licensing model.
 * ConvertToCoreModel builds a new core object from the five values, and ConvertFromCoreModel
 * writes them back into this instance. With no nested objects, both directions are plain member
 * copies.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model.Licensing;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.License
{
    [DataContract(Name = "VolumeLicenseAllocation",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VolumeLicenseAllocation : INotifyPropertyChanged, ICoreModelConvertible<CoreModel.VolumeLicenseAllocation>, IExtensibleDataObject
    {
        /// <summary>
        /// Orders 1 to 5 fix the wire sequence. None is required, so a missing element deserializes
        /// to 0 or null.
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
        /// Stored as a short, so it holds values from -32768 to 32767. Both conversions copy it
        /// unchanged.
        /// </summary>
        [DataMember(Name = "PeriodicVolumeTime", Order = 5, IsRequired = false)]
        public short PeriodicVolumeTime { get; set; }

        /// <summary>
        /// DataContractSerializer stores unknown elements here and writes them back on
        /// reserialization. Neither conversion copies it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public VolumeLicenseAllocation()
        {
        }

        #region Event Handling
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Interface:ICoreModelConvertible
        /// <summary>
        /// A new core object is returned on each call, so later edits here do not reach objects
        /// already handed out.
        /// </summary>
        public virtual CoreModel.VolumeLicenseAllocation ConvertToCoreModel()
        {
            return new CoreModel.VolumeLicenseAllocation
            {
                LicenseId = this.LicenseId,
                Name = this.Name,
                Available = this.Available,
                Maximum = this.Maximum,
                PeriodicVolumeTime = this.PeriodicVolumeTime
            };
        }

        /// <summary>
        /// Validates the argument before writing, then overwrites all five properties. A null core
        /// Name therefore clears Name here.
        /// </summary>
        public virtual void ConvertFromCoreModel(CoreModel.VolumeLicenseAllocation coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            LicenseId = coreModelObject.LicenseId;
            Name = coreModelObject.Name;
            Available = coreModelObject.Available;
            Maximum = coreModelObject.Maximum;
            PeriodicVolumeTime = coreModelObject.PeriodicVolumeTime;
        }
        #endregion Interface:ICoreModelConvertible

        #region INotifyPropertyChanged Event
        /// <summary>
        /// Copies the delegate to a local so the null check and the call use the same handler list
        /// even under concurrent unsubscription.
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
