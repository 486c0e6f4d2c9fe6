/*
 * Holds a named, typed item with an identity as a data contract, and raises PropertyChanged
 * whenever Name or DataType is assigned. Conversion copies the identity, name and data type in
 * both directions, and the identity converts through its own methods.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    [DataContract(Name = "StoreItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StoreItem : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreModel.Forms.Controls.MobileControls.StoreItem>
    {
        #region StoreItem Private Fields

        private ExtensionDataObject extensionDataObjectvalue;
        private string name;
        private string dataType;
        #endregion

        #region StoreItem Constructors
        /// <summary>
        /// These defaults apply only to instances built in code, because data-contract
        /// deserialization does not run constructors, and a deserialized item gets only the members
        /// present in the input.
        /// </summary>
        public StoreItem()
        {
            Identity = new StoreItemIdentity();
            Name = string.Empty;
            DataType = string.Empty;
        }
        #endregion

        #region StoreItem Public Events
        /// <summary>
        /// Event fires when a value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region StoreItem Public Properties
        /// <summary>
        /// StoreItem Identity
        /// </summary>
        [DataMember]
        public StoreItemIdentity Identity { get; set; }

        /// <summary>
        /// Name of the Item
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                // The event fires on every assignment, even when the new value equals the old one.
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Type of the item
        /// </summary>
        [DataMember]
        public string DataType
        {
            get { return dataType; }
            set
            {
                dataType = value;
                OnPropertyChanged("DataType");
            }
        }

        /// <summary>
        /// Extension Data
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }
        #endregion

        #region StoreItem ICoreModelConvertible<StoreItem> Members
        /// <summary>
        /// Convert to core model
        /// </summary>
        public CoreModel.Forms.Controls.MobileControls.StoreItem ConvertToCoreModel()
        {

            // Identity is converted without a null check, so this method relies on Identity being
            // set, which the constructor does but a caller or deserialization can undo.
            return new CoreModel.Forms.Controls.MobileControls.StoreItem() { Identity = Identity.ConvertToCoreModel(), Name = Name, DataType = DataType };
        }

        /// <summary>
        /// Convert from core model
        /// </summary>
        public void ConvertFromCoreModel(CoreModel.Forms.Controls.MobileControls.StoreItem coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Identity can be null after deserialization or an explicit assignment, so it is
            // recreated before the copy.
            if (Identity == null)
            {
                Identity = new StoreItemIdentity();
            }
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            // Each setter raises PropertyChanged, so a conversion fires "Name" and then
            // "DataType".
            Name = coreModelObject.Name;
            DataType = coreModelObject.DataType;
        }
        #endregion

        #region StoreItem Private Methods

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed after the null check
            // cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion
    }
}
