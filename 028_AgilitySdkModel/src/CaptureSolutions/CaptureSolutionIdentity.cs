namespace Agility.Sdk.Model.CaptureSolutions
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents the Capture Solution identity with necessary details.
    /// </summary>
    [DataContract(Name = "CaptureSolutionIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureSolutionIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionIdentity>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureSolutionIdentity"/> class.
        /// </summary>
        public CaptureSolutionIdentity()
        {
        }

        /// <summary>
        /// Gets or sets Id Property.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id
        {
            // The identity carries only Id, Name and Version. No nested objects are created, so
            // conversion needs no null guards.
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets Name Property.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets Version Property.
        /// </summary>
        [DataMember(Name = "Version", Order = 3, IsRequired = false)]
        public double Version 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <inheritdoc/>
        public DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionIdentity ConvertToCoreModel()
        {
            // A plain field copy. Null Id or Name values pass through unchanged.
            var coreModelObject = new DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionIdentity();
            
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            // Version is a double and is copied exactly, so a value such as 1.1 compares equal
            // only if both sides keep the same binary value.
            coreModelObject.Version = this.Version;
            
            return coreModelObject;
        }

        /// <inheritdoc/>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionIdentity coreModelObject)
        {
            // Throws for a null argument, and this instance is then left unchanged.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Version = coreModelObject.Version;
        }
    }
}
