/*
 * Holds the error and warning text lists from a forms regeneration and copies them to and from the
 * core model's result type. The constructor starts both lists empty. ConvertToCoreModel adds each
 * entry to a new core result, and ConvertFromCoreModel appends the core entries onto this
 * instance's existing lists.
 */
namespace Agility.Sdk.Model.Forms.BuildForms
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Server;

    /// <summary>
    /// Provides the result of the regenerate forms operation.
    /// </summary>
    [DataContract(Name = "RegenerateFormsResult", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class RegenerateFormsResult : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.RegenerateFormsResult>
    {
        /// <summary>
        /// Instantiates a new instance of the RregenerateFormsResult class.
        /// </summary>
        public RegenerateFormsResult()
        {
            // Both lists start non-null so that ConvertFromCoreModel can add into them directly.
            this.Errors = new StringCollection();
            this.Warnings = new StringCollection();
        }

        /// <summary>
        /// Gets or sets the list of errors.
        /// </summary>
        [DataMember(Name = "Errors", IsRequired = false, Order = 0)]
        public StringCollection Errors { get; set; }

        /// <summary>
        /// Gets or sets the list of warnings.
        /// </summary>
        [DataMember(Name = "Warnings", IsRequired = false, Order = 1)]
        public StringCollection Warnings { get; set; }

        /// <summary>
        /// Keeps payload members that this data contract does not define, so they survive a round
        /// trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Forms.BuildForms.RegenerateFormsResult ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.Forms.BuildForms.RegenerateFormsResult();

            // A null list is read as empty, so it adds nothing instead of failing in the loop.
            foreach (var error in this.Errors ?? new StringCollection())
            {
                result.Errors.Add(error);
            }

            foreach (var warning in this.Warnings ?? new StringCollection())
            {
                result.Warnings.Add(warning);
            }

            return result;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.RegenerateFormsResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Entries are appended after any already present, so converting the same core result
            // twice into one instance lists each error and warning twice.
            foreach (var error in coreModelObject.Errors)
            {
                this.Errors.Add(error);
            }

            foreach (var warning in coreModelObject.Warnings)
            {
                this.Warnings.Add(warning);
            }
        }
    }
}
