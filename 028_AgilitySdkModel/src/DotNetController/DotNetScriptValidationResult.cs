namespace Agility.Sdk.Model.DotNetController
{
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Integration;
    using CoreModel = DalsaTix.Core.Model.DotNetController;

    /// <summary>
    /// The request model to validate the .net script.
    /// </summary>
    [DataContract(Name = "DotNetScriptValidationResult", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DotNetScriptValidationResult : IExtensibleDataObject, ICoreModelConvertible<CoreModel.DotNetScriptValidationResult>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DotNetScriptValidationResult"/> class.
        /// </summary>
        public DotNetScriptValidationResult()
        {
        }

        /// <summary>
        /// Gets or sets the class name of the code.
        /// </summary>
        [DataMember(Name = "ClassName", Order = 1, IsRequired = false)]
        public string ClassName { get; set; }

        /// <summary>
        /// Gets or sets the method name.
        /// </summary>
        [DataMember(Name = "MethodName", Order = 2, IsRequired = false)]
        public string MethodName { get; set; }

        /// <summary>
        /// Gets or sets the collection of validation errors, if any.
        /// </summary>
        [DataMember(Name = "ValidationErrors", Order = 3, IsRequired = false)]
        public DotNetScriptValidationErrorCollection ValidationErrors { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// The convert to core model.
        /// </summary>
        /// <returns>The <see cref="CoreModel.DotNetScriptValidationResult"/>.</returns>
        public CoreModel.DotNetScriptValidationResult ConvertToCoreModel()
        {
            // The names are copied by reference. Strings are immutable, so a later change on
            // either object cannot show up in the other.
            var result = new CoreModel.DotNetScriptValidationResult()
                {
                    ClassName = this.ClassName,
                    MethodName = this.MethodName
                };

            // A core collection is created only when errors were supplied. With none,
            // result.ValidationErrors stays as the core constructor left it, while an empty
            // collection still yields an empty core collection.
            if (this.ValidationErrors != null)
            {
                result.ValidationErrors = new CoreModel.DotNetScriptValidationErrorCollection();

                this.ValidationErrors.ConvertCollectionToCoreModel(result.ValidationErrors);
            }

            return result;
        }

        /// <summary>
        /// The convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(CoreModel.DotNetScriptValidationResult coreModelObject)
        {
            // A null argument is ignored rather than rejected, leaving this object as it was.
            if (coreModelObject != null)
            {
                this.ClassName = coreModelObject.ClassName;
                this.MethodName = coreModelObject.MethodName;

                // When the core list is null, the existing ValidationErrors are kept, not cleared.
                // Otherwise they are replaced by a fresh collection and never merged.
                if (coreModelObject.ValidationErrors != null)
                {
                    this.ValidationErrors = new DotNetScriptValidationErrorCollection();

                    this.ValidationErrors.ConvertFromCoreModel(coreModelObject.ValidationErrors);
                }
            }
        }
    }
}
