using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Capture.Validation;
using CoreValidationExecutionContext = DalsaTix.Core.Model.Capture.Validation.ValidationExecutionContext;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>
    /// Provides a definition for the validation context.
    /// </summary>
    [DataContract(Name = "ValidationExecutionContext", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ValidationExecutionContext : IExtensibleDataObject, ICoreModelConvertible<CoreValidationExecutionContext>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the validation component.
        /// </summary>
        /// <value>
        /// The validation component.
        /// </value>
        [DataMember(IsRequired = false, Order = 1)]
        public short Component { get; set; }
        
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// This builds a new core context that holds only Component, which is the one member it
        /// carries.
        /// </summary>
        public CoreValidationExecutionContext ConvertToCoreModel()
        {
            return new CoreValidationExecutionContext()
            {
                Component = this.Component
            };
        }

        public void ConvertFromCoreModel(CoreValidationExecutionContext coreModelObject)
        {
            // A null source throws before Component is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Component = coreModelObject.Component;
        }
        #endregion
    }
}
