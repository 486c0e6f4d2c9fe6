using System;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration
{
    /// <summary>
    /// Defines an SDK Model FieldData.
    /// </summary>
    [DataContract(Name = "FieldData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldData : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.FieldData>
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The instance of ExtensionDataObject.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>The Field Id.</value>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the AdditionalInfo.
        /// </summary>
        [DataMember(Name = "AdditionalInfo", Order = 2, IsRequired = false)]
        public string AdditionalInfo { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData.
        /// </summary>
        /// <value>The instance of ExtensionDataObject.</value>
        public ExtensionDataObject ExtensionData
        {
            // Holds members the contract does not declare, so they survive deserialize and
            // reserialize.
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// Converts to CoreModelEntity.
        /// </summary>
        /// <returns>Returns the Core Model Entity Object.</returns>
        public DalsaTix.Core.Model.Integration.FieldData ConvertToCoreModel()
        {
            // The core type lives in DalsaTix.Core.Model.Integration, not the
            // Server.Integration.Model namespace that ExchangeFolder maps to.
            DalsaTix.Core.Model.Integration.FieldData FieldData = new DalsaTix.Core.Model.Integration.FieldData();
            FieldData.Id = this.Id;
            FieldData.Name = this.Name;
            FieldData.AdditionalInfo = this.AdditionalInfo;

            return FieldData;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.FieldData coreModelObject)
        {
            // The argument is checked before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // These are auto-properties, so copying into them raises no PropertyChanged.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.AdditionalInfo = coreModelObject.AdditionalInfo;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Protected, so derived types can call it. The handler is copied to a local so an
            // unsubscribe between test and call cannot leave a null delegate.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
