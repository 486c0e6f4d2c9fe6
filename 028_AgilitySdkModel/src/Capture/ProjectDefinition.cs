/*
 * Carries a project's info and raw project file bytes across the SDK data contract and converts
 * them to and from the core project definition. Identity and Name hold no state of their own: they
 * read and write Info.Identity, so both need a non-null Info with a non-null Identity, which the
 * constructor provides by creating a fresh ProjectInfo. ConvertFromCoreModel fills Info before
 * Identity and Name, and each later step writes into the Info built by the step before it.
 */
namespace Agility.Sdk.Model.Capture {
    using DalsaTix.Core.Model.Capture.Projects;
    using Interfaces.CoreModelConversion;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// The project definition
    /// </summary>
    [DataContract(Name =  "ProjectDefinition", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProjectDefinition: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Projects.ProjectDefinition> {

        public ProjectDefinition() {
            this.Info = new ProjectInfo();
        }

        /// <summary>
        /// Gets or sets the project info.
        /// </summary>
        [DataMember(Name =  "Info", Order = 1, IsRequired = false)]
        public ProjectInfo Info {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the project identity.
        /// </summary>
        public ProjectIdentity Identity {
            get { return this.Info.Identity; }
            set { this.Info.Identity = value; }
        }

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        public string Name {
            get { return this.Info.Identity.Name; }
            set { this.Info.Identity.Name = value; }
        }

        /// <summary>
        /// Gets or sets the contents of the project file.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Same as provided core object.  To Be Confirmed")]
        [DataMember(Name = "ProjectFile", Order = 2, IsRequired = false)]
        public byte[] ProjectFile {
            get;
            set;
        }

        /// <summary>
        /// Holds data members the serializer did not recognise so they survive a round trip;
        /// neither conversion method copies it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Capture.Projects.ProjectDefinition ConvertToCoreModel() {

            // A deserialized definition may lack Info; the core default Info is kept then.
            if (this.Info == null) {
                return new DalsaTix.Core.Model.Capture.Projects.ProjectDefinition { ProjectFile = this.ProjectFile };
            }

            // Identity and Name are taken from the same Info.Identity that Info has just
            // converted, so the core object receives that identity's values a second time.
            return new DalsaTix.Core.Model.Capture.Projects.ProjectDefinition {
                Info = this.Info.ConvertToCoreModel(),
                Identity = this.Identity.ConvertToCoreModel(),
                Name = this.Name,
                ProjectFile = this.ProjectFile
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Projects.ProjectDefinition coreModelObject) {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // When the core Info is null, the existing Info is left in place; on a new instance
            // that is the empty one from the constructor.
            if (coreModelObject.Info != null) {

                this.Info = new ProjectInfo();
                this.Info.ConvertFromCoreModel(coreModelObject.Info);
            }
            
            if (coreModelObject.Identity != null)
            {
                // The Identity setter stores this new object in Info.Identity, replacing the
                // identity that the Info conversion above just produced.
                this.Identity = new ProjectIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            
            if (coreModelObject.Info != null && coreModelObject.Identity != null)
            {
                this.Name = coreModelObject.Name;
            }

            this.ProjectFile = coreModelObject.ProjectFile;
        }
    }
}
