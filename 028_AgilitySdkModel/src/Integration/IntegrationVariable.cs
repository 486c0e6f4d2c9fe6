namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    ///  Represents the contract definition of Integration Variable.
    /// </summary>
    [DataContract(Name = "IntegrationVariable", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationVariable : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.IntegrationVariable>
    {
        /// <summary>
        /// Gets or sets the name of the Integration Variable.
        /// </summary> 
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the variable.
        /// </summary>        
        [DataMember(Name = "Type", Order = 2, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public short Type { get; set; }

        /// <summary>
        /// Gets or sets the value of the variable.
        /// </summary>        
        [DataMember(Name = "Value", Order = 3, IsRequired = false)]
        public object Value { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>Represents the extension data as a object.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Convert to Core Model

        /// <summary>
        /// Converts data contract to core model value.
        /// </summary>
        /// <returns>Instance of C# Model</returns>
        public DalsaTix.Core.Model.Integration.IntegrationVariable ConvertToCoreModel()
        {
            // Type is passed through as the raw short, with no range check. Value is the same
            // object reference, not a copy.
            return new DalsaTix.Core.Model.Integration.IntegrationVariable()
            {
                Name = this.Name,
                Type = this.Type,
                Value = this.Value
            };
        }

        /// <summary>
        /// To convert core to SDK model.
        /// This method converts input from core model(Server side object) 
        /// to Data contract model (SDK Object)
        /// </summary>
        /// <param name="coreModelObject">
        /// The core model object. 
        /// It should not be null.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.IntegrationVariable coreModelObject)
        {
            // Rejects a null source before any field is copied, so a failed call leaves this
            // object as it was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Name = coreModelObject.Name;
            this.Type = coreModelObject.Type;
            // Value is typed object. When it is sent over WCF, its runtime type must be one the
            // data contract serializer knows.
            this.Value = coreModelObject.Value;
        }

        #endregion
    }
}
