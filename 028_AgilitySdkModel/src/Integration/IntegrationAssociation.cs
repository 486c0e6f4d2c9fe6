namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Defines an SDK Model Integration Association.
    /// </summary>
    [DataContract(Name = "IntegrationAssociation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationAssociation : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<global::DalsaTix.Core.Model.Integration.IntegrationAssociation>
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
        /// Gets or sets the Identity of the Integration Site Association <see cref="IntegrationAssociationIdentity"/>.
        /// </summary>
        /// <value>
        /// The Site denifition <see cref="IntegrationAssociationIdentity"/>.
        /// </value>
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public IntegrationAssociationIdentity Identity
        {
            // Reads the backing field declared further down.
            get
            {
                return this.identity;
            }
            set
            {
                // The setter accepts null and raises the event even for the same value. A null
                // Identity is skipped by ConvertToCoreModel.
                this.identity = value;
                this.OnPropertyChanged("Identity");
            }
        }

        /// <summary>
        /// Gets or sets the Type of the Association. (read-only)
        /// </summary>
        [DataMember(Name = "AssociationType", Order = 1, IsRequired = false)]
        public Int16 AssociationType { get; set; }

        /// <summary>
        /// The instance of IntegrationAssociationIdentity
        /// </summary>
        private IntegrationAssociationIdentity identity;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationAssociation"/> class.
        /// </summary>
        public IntegrationAssociation()
        {
            // The constructor assigns through the setter, so PropertyChanged fires here but no
            // handler can be attached yet.
            this.Identity = new IntegrationAssociationIdentity();
        }

        /// <summary>
        /// Gets or sets the ExtensionData.
        /// </summary>
        /// <value>The instance of ExtensionDataObject.</value>
        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Integration.IntegrationAssociation.</returns>
        public global::DalsaTix.Core.Model.Integration.IntegrationAssociation ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.IntegrationAssociation integrationAssociationCore = new DalsaTix.Core.Model.Integration.IntegrationAssociation();

            // Identity is converted only when present.
            if (this.Identity != null)
            {
                integrationAssociationCore.Identity = this.Identity.ConvertToCoreModel();
            }
            // The Int16 to enum cast is not range-checked, so any value reaches the core object.
            integrationAssociationCore.AssociationType = (IntegrationAssociationType)this.AssociationType;

            return integrationAssociationCore;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.IntegrationAssociation coreModelObject)
        {
            // The argument is checked first. The nested core Identity is validated by
            // IntegrationAssociationIdentity.ConvertFromCoreModel.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The existing Identity is filled in place, so the Identity setter is not used and no
            // PropertyChanged is raised for it.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            // Cast back to Int16. The round trip keeps the value only while it fits in that range.
            this.AssociationType = (Int16)coreModelObject.AssociationType;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so a concurrent unsubscribe cannot leave a null
            // delegate.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
