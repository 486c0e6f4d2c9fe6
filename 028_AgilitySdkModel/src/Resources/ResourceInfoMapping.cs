namespace Agility.Sdk.Model.Resources
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Variables;

    /// <summary>
    /// Name and Namespace form the wire contract; renaming either breaks existing clients.
    /// </summary>
    [DataContract(Name = "ResourceInfoMapping", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceInfoMapping : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceInfoMapping>
    {
        private short resourceAttribute;
        private VariableSummary targetVariable;

        public ResourceInfoMapping()
        {
            // Created here so a new instance starts with an empty TargetVariable.
            this.TargetVariable = new VariableSummary();
        }

        /// <summary>
        /// Raised on every assignment of ResourceAttribute or TargetVariable, even when the value
        /// is unchanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the ResourceAttribute (ResourceAttribute).
        /// </summary>
        [DataMember(Name = "ResourceAttribute", Order = 1, IsRequired = false)]
        public short ResourceAttribute
        {
            get
            {
                return this.resourceAttribute;
            }
            set
            {
                this.resourceAttribute = value;
                this.OnPropertyChanged("ResourceAttribute");
            }
        }

        /// <summary>
        /// Gets or sets the TargetVariable (VariableSummary) - The TargetVariable.
        /// </summary>
        [DataMember(Name = "TargetVariable", Order = 2, IsRequired = false)]
        public VariableSummary TargetVariable
        {
            get
            {
                return this.targetVariable;
            }
            set
            {
                this.targetVariable = value;
                this.OnPropertyChanged("TargetVariable");
            }
        }

        /// <summary>
        /// Gets or sets the ExtensionData object for this object. Required by IExtensibleDataObject interface.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceInfoMapping> Members

        /// <summary>
        /// Converts this SDK model object instance to an AMS core model object instance.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Resources.ResourceInfoMapping ConvertToCoreModel()
        {
            // A null TargetVariable is converted as an empty one; ResourceAttribute is copied as a plain short.
            return new DalsaTix.Core.Model.Resources.ResourceInfoMapping
                       {
                           ResourceAttribute = this.ResourceAttribute, 
                           TargetVariable = (this.TargetVariable ?? new VariableSummary()).ConvertToCoreModel()
                       };

        }

        /// <summary>
        /// Converts the AMS core model object instance to an SDK model object instance.
        /// </summary>
        /// <param name="coreModelObject">The AMS core model object to be converted.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceInfoMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Copied through the setter, so the event fires even when the value is the same.
            this.ResourceAttribute = coreModelObject.ResourceAttribute;
            // A null TargetVariable is skipped and stays null; no instance is created for it.
            if (this.TargetVariable != null)
            {
                this.TargetVariable.ConvertFromCoreModel(coreModelObject.TargetVariable);
            }
            
        }
        #endregion
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
