/*
 * Carries the options for documenting a process between the SDK contract and the core model: which
 * process, an image string, a locale, a documentation mode, and whether associated processes are
 * included. ProcessIdentity is the only member converted through its own type. The other members
 * are copied directly, and the mode already uses the core enum type, so no cast is needed.
 */
namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessDocumentationOptions"/>: which process
    /// to document and how.
    /// </summary>
    [DataContract(Name = "ProcessDocumentationOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessDocumentationOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessDocumentationOptions>
    {
        [DataMember(Name = "ProcessIdentity", Order = 1, IsRequired = false)]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// The string is copied unchanged in both directions, so null or empty values pass through
        /// as they are.
        /// </summary>
        [DataMember(Name = "ProcessImage", Order = 2, IsRequired = false)]
        public string ProcessImage { get; set; }

        [DataMember(Name = "Locale", Order = 3, IsRequired = false)]
        public string Locale { get; set; }

        [DataMember(Name = "DocumentationMode", Order = 4, IsRequired = false)]
        public DalsaTix.Core.Model.Enumerations.DocumentationMode DocumentationMode { get; set; }

        /// <summary>
        /// Because IsRequired is false, a message without this element deserializes it as false.
        /// </summary>
        [DataMember(Name = "IncludeAssociatedProcesses", Order = 5, IsRequired = false)]
        public bool IncludeAssociatedProcesses { get; set; }

        /// <summary>
        /// Filled by the serializer with unknown members, and not carried by either conversion.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Processes.ProcessDocumentationOptions ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Processes.ProcessDocumentationOptions
            {
                ProcessIdentity = this.ProcessIdentity != null ? this.ProcessIdentity.ConvertToCoreModel() : null,
                ProcessImage = this.ProcessImage,
                Locale = this.Locale,
                DocumentationMode = this.DocumentationMode,
                IncludeAssociatedProcesses = this.IncludeAssociatedProcesses
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessDocumentationOptions coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core identity does not clear an existing ProcessIdentity here, while the four
            // plain members below are overwritten on every call.
            if (coreModelObject.ProcessIdentity != null)
            {
                this.ProcessIdentity = new ProcessIdentity();
                this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }

            this.ProcessImage = coreModelObject.ProcessImage;
            this.Locale = coreModelObject.Locale;
            this.DocumentationMode = coreModelObject.DocumentationMode;
            this.IncludeAssociatedProcesses = coreModelObject.IncludeAssociatedProcesses;
        }
    }
}
