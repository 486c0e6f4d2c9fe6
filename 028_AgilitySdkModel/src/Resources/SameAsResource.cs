namespace Agility.Sdk.Model.Resources
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Nodes;

    /// <summary>
    /// Name and Namespace form the wire contract; renaming either breaks existing clients.
    /// </summary>
    [DataContract(Name = "SameAsResource", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SameAsResource : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Resources.SameAsResource>
    {
        private NodeIdentity specificActivity;
        private short specificActivityResourceType;
        private short sameAsType;

        public SameAsResource()
        {
            // The field is written directly, so construction raises no SpecificActivity event. The
            // next line reads the property through its getter only.
            this.specificActivity = new NodeIdentity();
            // SpecificActivity starts with Id -1 rather than the NodeIdentity default.
            this.SpecificActivity.Id = -1;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the SameAsType (SameAsResourceType) - The SameAsType. Please refer to <see cref="T:DalsaTix.Core.Model.Enumerations.SameAsResourceType"/> 
        /// for more details.
        /// </summary>
        [DataMember(Name = "SameAsType", Order = 1, IsRequired = false)]
        public short SameAsType
        {
            get
            {
                return this.sameAsType;
            }
            // Raises the event on every assignment, even when the value is unchanged.
            set
            {
                this.sameAsType = value;
                this.OnPropertyChanged("SameAsType");
            }
        }

        /// <summary>
        /// Gets or sets the SpecificActivity. NodeIndentity.
        /// </summary>
        [DataMember(Name = "SpecificActivity", Order = 2, IsRequired = false)]
        public NodeIdentity SpecificActivity
        {
            get
            {
                return this.specificActivity;
            }
            set
            {
                this.specificActivity = value;
                this.OnPropertyChanged("SpecificActivity");
            }
        }

        /// <summary>
        /// Gets or sets the SpecificActivityResourceType (SpecificActivityResourceType).
        /// </summary>
        [DataMember(Name = "SpecificActivityResourceType", Order = 3, IsRequired = false)]
        public short SpecificActivityResourceType
        {
            get
            {
                return this.specificActivityResourceType;
            }

            set
            {
                this.specificActivityResourceType = value;
                this.OnPropertyChanged("SpecificActivityResourceType");
            }
        }

        /// <summary>
        /// Gets or sets the ExtensionData object for this object. Required by IExtensibleDataObject interface.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.Resources.SameAsResource> Members

        /// <summary>
        /// Converts this SDK model object instance to an AMS core model object instance.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Resources.SameAsResource ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Resources.SameAsResource coreObj = new DalsaTix.Core.Model.Resources.SameAsResource();
            // Cast unchecked, so a number with no matching enum member passes through as is.
            coreObj.SameAsType = (DalsaTix.Core.Model.Enumerations.SameAsResourceType)this.SameAsType;
            // SpecificActivityResourceType is sent only together with SpecificActivity. When
            // SpecificActivity is null, both keep the core defaults.
            if (this.SpecificActivity != null)
            {
                coreObj.SpecificActivity = this.SpecificActivity.ConvertToCoreModel();
                coreObj.SpecificActivityResourceType = (DalsaTix.Core.Model.Enumerations.SpecificActivityResourceType)this.SpecificActivityResourceType;
            }

            return coreObj;
        }

        /// <summary>
        /// Converts the AMS core model object instance to an SDK model object instance.
        /// </summary>
        /// <param name="coreModelObject">The AMS core model object to be converted.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.SameAsResource coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Assigned before the activity check, so it is copied even when SpecificActivity is
            // null.
            this.SameAsType = (short)coreModelObject.SameAsType;
            // Tested on the source: when its SpecificActivity is null, both activity fields stay
            // as they are.
            if (coreModelObject.SpecificActivity != null)
            {
                if (this.SpecificActivity == null)
                {
                    this.SpecificActivity = new NodeIdentity();
                }

                this.SpecificActivity.ConvertFromCoreModel(coreModelObject.SpecificActivity);
                this.SpecificActivityResourceType = (short)coreModelObject.SpecificActivityResourceType;
            }

        }
        #endregion

        #region Private methods, Events and Event handlers

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

    }
}
